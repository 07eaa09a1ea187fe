/*
 * Receives animation-event callbacks that spawn foot dust particles at the main character's feet
 * or body and end its opening cinematic.
 */
using UnityEngine;

public class CharacterTriggerAnim : MonoBehaviour {
	/// <summary>
	/// Type 0 is the left foot, 1 the right foot, 2 both feet and 3 the character's own position;
	/// any other value spawns nothing.
	/// </summary>
	void SpawnParticalFootStep(int type = 0){
		switch(type){
		case 0:
			ParticalFootManager._this.AddPartical (MainCharacter._this._currentCharacterModel._leftFoot.position);
			break;
		case 1:
			ParticalFootManager._this.AddPartical (MainCharacter._this._currentCharacterModel._rightFoot.position);
			break;
		case 2:
			ParticalFootManager._this.AddPartical (MainCharacter._this._currentCharacterModel._leftFoot.position);
			ParticalFootManager._this.AddPartical (MainCharacter._this._currentCharacterModel._rightFoot.position);
			break;
		case 3:
			ParticalFootManager._this.AddPartical (MainCharacter._this._transform.position);
			break;
		}
	}
	void BeginRun(){
		MainCharacter._this.SetEndCinematic ();
	}
}
