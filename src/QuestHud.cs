/*
 * Holds one quest row's fade group, text and completion icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestHud : MonoBehaviour {
    [HideInInspector]
    public float CurrentLocalY;

    public CanvasGroup canvasGroup;
    public Text text;
    public Image iconComplete;
}
