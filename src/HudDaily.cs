/*
 * Holds the UI references and slot index for one day in the daily reward row.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudDaily : MonoBehaviour
{
    public Button Circle;
    public Image IconReward;
    public Text TextDay;
    public Image TodayDay;
    public Image CheckDay;
    public Text TimeDay;
    public Image Dot;

    public int index;
}
