/*
 * Shows one character model in the HUD, turning in place. InitModel replaces any earlier model
 * with the one MainCharacter gives for the index and skin, then parents it under ModelObject at
 * zero offset. It moves ModelObject to the model's stored pose, swaps every renderer to the HUD
 * material and plays "idleHud". Update then spins ModelObject about Y by SpeedRotate degrees per
 * second.
 */
using UnityEngine;

public class HudCharacter3dModel : MonoBehaviour 
{
    public static HudCharacter3dModel _this;
    public Transform ModelObject;

    private CharacterModel CharacterModel;

    public int CurrentIndex;

    void Awake()
    {
        _this = this;
    }

	public void InitModel(int index, int skin)
	{
		if (CharacterModel != null)
		{
			// Destroying the old model first keeps a single model under ModelObject.
			Destroy(CharacterModel.gameObject);
		}

        CurrentIndex = index;

        CharacterModel = MainCharacter._this.GetCharacterModel(index, skin);
		CharacterModel.transform.SetParent(ModelObject);
		CharacterModel.transform.localPosition = Vector3.zero;
		CharacterModel.transform.localEulerAngles = Vector3.zero;

		// The model sits at zero under the holder, so its stored Position and Rotation are applied
		// to the holder instead.
		ModelObject.localPosition = CharacterModel.Position;
		ModelObject.localEulerAngles = CharacterModel.Rotation;
        
		for (int i = 0; i < CharacterModel.ListRender.Length; i++)
		{
			CharacterModel.ListRender[i].material = CharacterModel.MaterialHud;
		}


		CharacterModel._animator.Play("idleHud");
	}

	void Update()
	{
        if (CharacterModel == null)
        {
            return;
        }

		ModelObject.localEulerAngles += Vector3.up * CharacterModel.SpeedRotate * Time.deltaTime;
	}
}
