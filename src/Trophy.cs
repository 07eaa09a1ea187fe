/*
 * Shows one character's trophy mesh as a pooled pickup. When taken, it flies onto the character,
 * reports the pickup to TrophyManager, and deactivates itself for reuse.
 */
using UnityEngine;
using System.Collections;
using Obrenex.Util;

public class Trophy : MonoBehaviour {

    public MeshFilter MeshFillter;
    public int CharacterIndex = -1;
    public int SegmentIndex;

    private Transform _transform;
    /// <summary>
    /// State 0 is placed, 1 is flying to the character, and 2 is taken; TrophyManager.Destroy skips
    /// state 1.
    /// </summary>
    [HideInInspector] public int State;

    void Awake() {
        _transform = this.transform;
    }

    public void Init(int characterIndex, Vector3 position, int segmentIndex) {
        CharacterIndex = characterIndex;
        SegmentIndex = segmentIndex;
        MeshFillter.mesh = TrophyManager._this.ListMeshTrophy[characterIndex];
        transform.position = position;
        State = 0;
    }


    public void OnTakeTrophy() {
        if (State == 0) {
            State = 1;
            // The flight runs on the manager, so it is not stopped when this trophy's own object
            // is deactivated.
            TrophyManager._this.StartCoroutine(PlayAnimTakeTrophy());
        }
    }

    IEnumerator PlayAnimTakeTrophy() {
        Vector3 charHeight = Vector3.up * 1.0f;
        Vector3 offsetDistance = _transform.position - (MainCharacter._this._transform.position + charHeight);

        float timeMove = 0.25f;
        float currentTime = timeMove;

        // currentTime counts down from 0.25 s, so t runs from 1 toward 0. The starting offset from
        // a point one unit above the character is eased per axis and added to the character's
        // current position, so the trophy follows a moving character.
        while (currentTime > 0) {
            float t = currentTime / timeMove;

            Vector3 currentDistance = Vector3.zero;
            currentDistance.x = StaticFunction.EaseInQuad(0.0f, offsetDistance.x, t);
            currentDistance.y = StaticFunction.EaseInQuad(0.0f, offsetDistance.y, t);
            currentDistance.z = StaticFunction.EaseInQuad(0.0f, offsetDistance.z, t);

            currentTime -= Time.deltaTime;

            _transform.position = MainCharacter._this._transform.position + charHeight + currentDistance;
            yield return null;
        }

        CharacterSoundPlay._this.PlaySoundCoinPickup();
        TrophyManager._this.OnTakeTrophy(CharacterIndex);
        gameObject.SetActive(false);
        State = 2;
    }
}
