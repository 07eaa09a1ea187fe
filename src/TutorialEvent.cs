/*
 * Holds one tutorial step value per object, Complete unless set otherwise.
 */
using UnityEngine;

public class TutorialEvent : MonoBehaviour {
	public SaveGame.StateTutorial StateTutorial = SaveGame.StateTutorial.Complete;
}
