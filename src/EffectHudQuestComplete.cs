/*
 * Queues quest-complete banner messages and plays them one at a time as a slide-and-fade animation
 * on a canvas group. AddCompleteQuest reuses a free slot (state 0) or appends one, marks it ready
 * (state 1), plays a sound and asks CheckAndPlayCoroutine to start playback. When PlayAnim
 * finishes, it frees its slot and runs the check again, so queued entries play back to back. Only
 * one animation runs at a time, tracked by currentCoroutine. Start must run before
 * AddCompleteQuest, because it creates the list and records the resting Y.
 */
using LitJson;
using Obrenex.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class EffectHudQuestComplete : MonoBehaviour 
{
    public  static EffectHudQuestComplete _this;
    public  Text textQuest;
    /// <summary>
    /// Resting local Y captured in Start; the banner enters from and leaves toward baseY+200.
    /// </summary>
    float baseY;
    public CanvasGroup canvasGroup;

    class varQuestDetail
    {
        public int state;// 0 = not play, 1 = ready to play
        public string text;
    }

    List<varQuestDetail> listQuestDetail;
    Coroutine currentCoroutine;

    void Awake()
    {
        _this = this;
    }
	// Use this for initialization
	void Start () 
    {
        baseY = canvasGroup.transform.localPosition.y;
        canvasGroup.alpha = 0;
        listQuestDetail = new List<varQuestDetail>();

        // Seeds the list with one free slot, so the first quest reuses it instead of appending.
        varQuestDetail p = new varQuestDetail();
        p.state = 0;
        listQuestDetail.Add(p);
	}

    public void AddCompleteQuest(string text)
    {
        varQuestDetail obj = null;
        for (int i = 0; i < listQuestDetail.Count; i++)
        {
            if (listQuestDetail[i].state == 0)
            {
                obj = listQuestDetail[i];
                break;
            }
        }
        if (obj == null)
        {
            obj = new varQuestDetail();
            obj.state = 0;
            listQuestDetail.Add(obj);
        }
        // Marking the slot ready before the check lets CheckAndPlayCoroutine find it; if a banner
        // is already playing, the entry simply waits in the list.
        obj.state = 1;
        StringBuilder tempStr = new StringBuilder("");
        tempStr.AppendFormat("{0}", text);
        obj.text = tempStr.ToString();

        CharacterSoundPlay._this.PlaySoundQuestComplete();
        

        CheckAndPlayCoroutine();
    }

	/// <summary>
	/// Timing: 0.5 s slide down and fade in, held until 2.5 s after the start, then 0.5 s slide up
	/// and fade out, about 3 s per banner before the slot is freed.
	/// </summary>
	IEnumerator PlayAnim(int index)
    {
        textQuest.text = listQuestDetail[index].text.ToString();

        Vector3 currentPosition = canvasGroup.transform.localPosition;
        currentPosition.y = baseY+200;
        canvasGroup.transform.localPosition = currentPosition;

        LeanTween.moveLocalY(canvasGroup.gameObject, baseY, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.alphaCanvas(canvasGroup, 1f, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        yield return new WaitForSeconds(2.5f);

        LeanTween.moveLocalY(canvasGroup.gameObject, baseY+200, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.alphaCanvas(canvasGroup, 0f, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        yield return new WaitForSeconds(0.5f);

        // The slot is freed and currentCoroutine cleared before the recheck, because the check
        // starts nothing while currentCoroutine is set.
        listQuestDetail[index].state = 0;
        currentCoroutine = null;
        CheckAndPlayCoroutine(); 
    }

    /// <summary>
    /// Returns the running banner coroutine, or null when none is playing.
    /// </summary>
    public Coroutine GetCoroutineQuestEffect()
    {
        return currentCoroutine;
    }

    void CheckAndPlayCoroutine()
    {
        // While the daily quest state is Doing nothing plays, but queued entries keep state 1 and
        // show on a later check.
        if(SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Doing)
        {
            return;
        }
        if(currentCoroutine == null)
        {
            // Picks the lowest-index ready slot, not the oldest one: with slots [free, ready] a
            // new quest reuses slot 0 and plays before slot 1.
            for (int i = 0; i < listQuestDetail.Count; i++)
            {
                if (listQuestDetail[i].state == 1)
                {
                    currentCoroutine = StartCoroutine(PlayAnim(i));
                    break;
                }
            }
        }

        
    }

	
}
