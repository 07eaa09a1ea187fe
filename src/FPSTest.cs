/*
 * Measures the average frame rate over half-second intervals, writes it with the current quality
 * level and the character's road name to a UI text, and lowers quality when the rate stays low.
 * Update adds up per-frame rates and, at each interval end, shows the average and, after ten real
 * seconds since startup, passes it to AddFPSStore. AddFPSStore keeps a rolling window of samples
 * and asks HudManager to drop the quality level by one. Start must run before the first interval
 * ends, since it creates the sample list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPSTest : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the instance; a later instance overwrites it.
    /// </summary>
    public static FPSTest _this;

    public bool IsDebugMode;

    public Text _textFPS;

    /// <summary>
    /// Read only in Start, where it becomes Application.targetFrameRate.
    /// </summary>
    public int target = 60;

    float updateInterval = 0.5f;
    float accum = 0; //theFPS counter.
    int frames = 0;  //Frames drawn over the interval
    float timeleft = 0; //Left time for current interval

    List<float> fpsStore;
    /// <summary>
    /// Countdown of AddFPSStore calls; it starts at 0 so the first call stores a sample, then every
    /// second call stores one.
    /// </summary>
    int timesStoreFPS = 0;
    private void Awake()
    {
        _this = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        timeleft = updateInterval;
        Application.targetFrameRate = target;
        if (IsDebugMode)
        {
            // The text is only visible in debug mode but is still written at every interval.
            _textFPS.gameObject.SetActive(true);
        }
        else
        {
            _textFPS.gameObject.SetActive(false);
        }
        fpsStore = new List<float>();
        timesStoreFPS = 0;
    }

    void AddFPSStore(float fps)
    {
        timesStoreFPS--;
        // With the reset to 2, calls alternate: store, skip, store, skip.
        if (timesStoreFPS <= 0)
        {
            timesStoreFPS = 2;
            if (fpsStore.Count < 10)
            {
                fpsStore.Add(fps);
            }
            else
            {
                fpsStore.RemoveAt(0);
                fpsStore.Add(fps);
                int numberFPSLow = 0;
                for (int i = 0; i < fpsStore.Count; i++)
                {
                    if (fpsStore[i] < 30)
                    {
                        numberFPSLow++;
                    }
                }
                // With a full window of 10 the threshold is 7.5, so 8 or more samples under 30 fps
                // step quality down.
                if (numberFPSLow >= fpsStore.Count * 0.75f)
                {
                    // After clearing, 10 more stored samples are needed before the next possible
                    // step down.
                    fpsStore.Clear();
                    int indexQualitySetting = QualitySettings.GetQualityLevel();
                    // Level 0 is the lowest, so nothing changes there.
                    if (indexQualitySetting > 0)
                    {
                        indexQualitySetting--;
                        HudManager._this.ConfigQualitySetting(indexQualitySetting);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Sums instantaneous frame rates from the real frame time, so a paused game (no scaled
        // time) still counts its frames.
        accum += 1f / Time.unscaledDeltaTime;
        ++frames;
        if (timeleft <= 0.0)
        {
            // Mean of per-frame rates, e.g. frames at 50 and 70 fps give 60.
            float fps = accum / frames;
            float msec = 1.0f / fps * 1000.0f;
            string format = System.String.Format("{0:0.} fps quality:{1}", fps, QualitySettings.GetQualityLevel());
            if (MainCharacter._this.CurrentRoad != null)
            {
                format += "\n" + MainCharacter._this.CurrentRoad.name;
            }
            _textFPS.text = format;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
            // Samples from the first ten real seconds never reach the quality check, though the
            // readout still updates.
            if (Time.realtimeSinceStartup > 10)
            {
                AddFPSStore(fps);
            }
        }
    }
}
