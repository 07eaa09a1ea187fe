/*
 * Shows a five-slot daily reward row built from one template slot and four clones, each slot's
 * button opening an animated box panel for that day. ConfigDaily labels and colours the slots from
 * the saved quest index and state, shows a countdown to the saved reset time, and swaps the shared
 * quest text against tap-to-start. A coroutine ticks the countdown each real second; at zero it
 * calls the daily quest's ConfigValue and then ConfigDaily, which starts a fresh countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudDailyReward : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reached through it.
    /// </summary>
    public static HudDailyReward _this;

    public HudDaily Daily;

    /// <summary>
    /// Slot position equals its index, which is the day number minus one.
    /// </summary>
    private List<HudDaily> ListDaily;

    public Sprite day5;
    public Sprite treasure1;
    public Sprite treasure2;
    public Sprite treasure3;

    public Sprite circle1;
    public Sprite circle2;
    public Sprite circle3;

    /// <summary>
    /// Thời gian đến nhận thưởng
    /// </summary>
    System.TimeSpan _timeCount;

    /// <summary>
    /// Kept so ConfigDaily can stop the previous countdown before starting another, leaving at most
    /// one running.
    /// </summary>
    private Coroutine TimeUpdateCountDown;

    private void Awake()
    {
        _this = this;
    }

    void OnButtonClicked(HudDaily daily)
    {
        StartCoroutine(StartBoxUp(daily.index));
    }

    IEnumerator StartBoxUp(int index)
    {
        HudManager._this.DailyQuestButtonBoxUpHud.gameObject.SetActive(true);
        // Box children match slots by order; only the child at the clicked index is shown.
        for (int i = 0; i < HudManager._this.DailyQuestButtonBoxUpHud.transform.childCount; i++)
        {
            if (i == index)
            {
                HudManager._this.DailyQuestButtonBoxUpHud.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                HudManager._this.DailyQuestButtonBoxUpHud.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
        HudManager._this.DailyQuestButtonBoxUpHudPanel.gameObject.SetActive(true);
        
        LeanTween.alphaCanvas(HudManager._this.DailyQuestButtonBoxUpHudPanel, 1, 0.5f);

        // The panel starts transparent at x -667, then fades in and slides to 0 over 0.5 s on real
        // time, so it still animates with timeScale 0; input stays blocked until the realtime wait
        // ends.
        HudManager._this.DailyQuestButtonBoxUpHud.interactable = false;
        Vector3 currentLocal = HudManager._this.DailyQuestButtonBoxUpHud.transform.localPosition;
        currentLocal.x = -667f;
        HudManager._this.DailyQuestButtonBoxUpHud.transform.localPosition = currentLocal;
        HudManager._this.DailyQuestButtonBoxUpHud.alpha = 0f;
        HudManager._this.DailyQuestButtonBoxUpHud.gameObject.SetActive(true);
        LeanTween.alphaCanvas(HudManager._this.DailyQuestButtonBoxUpHud, 1, 0.5f).setUseEstimatedTime(true);
        LeanTween.moveLocalX(HudManager._this.DailyQuestButtonBoxUpHud.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad).setUseEstimatedTime(true);
        yield return new WaitForSecondsRealtime(0.5f);
        HudManager._this.DailyQuestButtonBoxUpHud.interactable = true;
        yield return new WaitForSeconds(0.5f);
    }

    void Start()
    {
        // The template becomes slot 0 and four clones become slots 1 to 4, five in total.
        ListDaily = new List<HudDaily>();
        Daily.index = 0;
        ListDaily.Add(Daily);
        Daily.Circle.onClick.AddListener(() => { OnButtonClicked(Daily); });
        for (int i = 1; i < 5; i++)
        {
            HudDaily newObject = Instantiate(Daily);
            newObject.transform.SetParent(transform, false);
            newObject.index = i;
            // newObject is declared inside the loop, so each listener captures its own slot rather
            // than the last one.
            newObject.Circle.onClick.AddListener(() => { OnButtonClicked(newObject); });
            ListDaily.Add(newObject);
        }

        ConfigDaily();
    }

    public void ConfigDaily()
    {
        HudManager._this.TextQuest.gameObject.SetActive(false);
        HudManager._this.TapToStart.gameObject.SetActive(true);
        // Time left until the saved reset; the D2 formats below show only the Hours component, so
        // 1 day 2 hours displays as 02.
        _timeCount = SaveGame._this.dataSaveDetail.dailyQuest.TimeToReset - System.DateTime.Now;

        for (int i = 0; i < ListDaily.Count; i++)
        {
            ListDaily[i].TimeDay.gameObject.SetActive(false);
            if (SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex == i)
            {
                ListDaily[i].TextDay.gameObject.SetActive(false);
                ListDaily[i].TodayDay.gameObject.SetActive(true);
                // The current slot shows the timer while its quest is unfinished, or always on the
                // last day; otherwise the timer moves to the next slot after the loop.
                if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Complete ||
                    i == 4)
                {
                    ListDaily[i].TimeDay.gameObject.SetActive(true);
                    ListDaily[i].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}", _timeCount.Hours, _timeCount.Minutes, _timeCount.Seconds);
                }

                if (i == 4)
                {
                    ListDaily[i].Circle.image.sprite = circle3;
                    ListDaily[i].TodayDay.sprite = day5;
                }
                else
                {
                    ListDaily[i].Circle.image.sprite = circle2;
                }


                if (TimeUpdateCountDown != null)
                {
                    StopCoroutine(TimeUpdateCountDown);
                }

                // The countdown is tied to the current slot's index and restarted on every
                // ConfigDaily.
                TimeUpdateCountDown = StartCoroutine(UpdateTimeCountDown(i));
            }
            else
            {
                ListDaily[i].TextDay.text = ("Day " + (i + 1));
                ListDaily[i].TextDay.gameObject.SetActive(true);
                ListDaily[i].TodayDay.gameObject.SetActive(false);
                ListDaily[i].TimeDay.gameObject.SetActive(false);
                ListDaily[i].Circle.image.sprite = circle1;
                // Other slots before the last are shown at 0.8 alpha; the last slot instead shows
                // its day-5 image in place of the day label.
                if (i != 4)
                {
                    Color newColor = Color.white;
                    newColor.a = 0.8f;
                    ListDaily[i].IconReward.color = newColor;
                    ListDaily[i].TextDay.color = newColor;
                }
                else
                {
                    ListDaily[i].TodayDay.sprite = day5;
                    ListDaily[i].TextDay.gameObject.SetActive(false);
                    ListDaily[i].TodayDay.gameObject.SetActive(true);
                }
            }

            ListDaily[i].CheckDay.gameObject.SetActive(false);
            // Earlier days are checked; the current day is checked only when complete, which also
            // decides between quest text and tap-to-start.
            if (i < SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex)
            {
                ListDaily[i].CheckDay.gameObject.SetActive(true);
            }
            else if (i == SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex)
            {
                if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Complete)
                {
                    ListDaily[i].CheckDay.gameObject.SetActive(true);
                    HudManager._this.TextQuest.gameObject.SetActive(false);
                    HudManager._this.TapToStart.gameObject.SetActive(true);
                }
                else
                {
                    HudManager._this.TextQuest.gameObject.SetActive(true);
                    HudManager._this.TapToStart.gameObject.SetActive(false);
                }
            }

            // Reward icons by slot: 0–1 treasure1, 2–3 treasure2, 4 treasure3.
            if (i <= 1)
            {
                ListDaily[i].IconReward.sprite = treasure1;
            }
            else if (i <= 3)
            {
                ListDaily[i].IconReward.sprite = treasure2;
            }
            else
            {
                ListDaily[i].IconReward.sprite = treasure3;
            }

            if (i == 4)
            {
                ListDaily[i].Dot.gameObject.SetActive(false);
            }

            ListDaily[i].Circle.image.SetNativeSize();
            ListDaily[i].IconReward.SetNativeSize();
            ListDaily[i].TodayDay.SetNativeSize();
        }

        // With today's quest complete before the last day, the countdown shows on the next slot,
        // matching the else branch in UpdateTimeCountDown.
        if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Complete &&
            SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex < 4)
        {
            ListDaily[SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex + 1].TimeDay.gameObject.SetActive(true);
            ListDaily[SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex + 1].TimeDay.text =
                string.Format("{0:D2}:{1:D2}:{2:D2}", _timeCount.Hours, _timeCount.Minutes, _timeCount.Seconds);
        }
    }

    IEnumerator UpdateTimeCountDown(int index)
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1f);
            // Counts down by one second per real-time tick instead of re-reading the clock.
            _timeCount -= new System.TimeSpan(0, 0, 1);
            if ((SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Complete) || index == 4)
            {
                ListDaily[index].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}", _timeCount.Hours, _timeCount.Minutes, _timeCount.Seconds);
            }
            else
            {
                ListDaily[index + 1].TimeDay.text = string.Format("{0:D2}:{1:D2}:{2:D2}", _timeCount.Hours, _timeCount.Minutes, _timeCount.Seconds);
            }

            // At zero, ConfigDaily starts a new countdown and this one ends through the break.
            if (_timeCount.TotalSeconds <= 0)
            {
                MainCharacter._this.dailyQuest.ConfigValue();
                ConfigDaily();
                break;
            }
        }
    }
}
