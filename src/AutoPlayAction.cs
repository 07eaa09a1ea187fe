/*
 * Records the main character's position and rotation once per physics step and serialises the
 * frames with BinaryFormatter to a resource file. It later replays those frames step by step,
 * firing the recorded input actions at the matching frames. A single integer State is shared by
 * FixedUpdate, AddPosition, AddAction and EndRecord to decide whether a step is captured, replayed
 * or ignored. Init loads the saved frames and the intro text panels, so it must run before
 * StartPlayRecord. During playback a coroutine fades a fixed series of intro panels alongside the
 * replay.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class AutoPlayAction : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other components reach this one through it.
    /// </summary>
    public static AutoPlayAction _this;

    /// <summary>
    /// Float triple marked Serializable so frames can go through BinaryFormatter; GetVector3 turns
    /// it back into a Unity vector on replay.
    /// </summary>
    [Serializable]
    public class Vector3Store
    {
        public float x;
        public float y;
        public float z;

        public  Vector3Store(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public Vector3 GetVector3()
        {
            return new Vector3(x, y, z);
        }

    }
    
    /// <summary>
    /// A recorded frame carries at most one of these; none means no input on that step. Each
    /// begin/end pair maps to a MainCharacter call in UpdatePlayRecordPosition.
    /// </summary>
    public enum enumAutoPlayAction
    {
        none = 0,
        jump = 1,
        jumpEnd = 2,
        left = 3,
        leftEnd = 4,
        right = 5,
        rightEnd = 6,
    }

    /// <summary>
    /// One physics step of the recording: the character's pose plus the input, if any, made during
    /// that step.
    /// </summary>
    [Serializable]
    public class AutoPlayPositionStore
    {
        public Vector3Store Position;
        public Vector3Store Eul;
        public enumAutoPlayAction Action;
    }

    /// <summary>
    /// ModeNormal and ModeForcePlayRecord both load the saved recording in Init; ModeRecord skips
    /// loading, so the list starts empty.
    /// </summary>
    public enum enumDesignMode
    {
        ModeNormal = 0,
        ModeRecord,
        ModeForcePlayRecord
    }


    public List<AutoPlayPositionStore> ListAutoPlayPosition = new List<AutoPlayPositionStore>();
    /// <summary>
    /// CanvasGroups found under HudManager's IntroText; Init leaves entry 0 active, and the
    /// coroutine uses entries 1 through 8.
    /// </summary>
    CanvasGroup[] ListIntroText;
    public int IndexModelIntro = 1;
    public enumDesignMode DesignMode = enumDesignMode.ModeNormal;
    /// <summary>
    /// 0 is idle, 101 is recording, 111 is replaying and 112 is reached when replay or the intro
    /// sequence finishes. EndRecord sets 102 when it is called during replay.
    /// </summary>
    int State = 0;
    /// <summary>
    /// Next frame to replay; reset to 0 by StartPlayRecord.
    /// </summary>
    int currentIndex = 0;

    void Awake()
    {
        _this = this;
    }
    public void Init()
    {
        ListAutoPlayPosition = new List<AutoPlayPositionStore>();
        State = 0;

        // Both replay modes need the saved frames. A missing Design/recordPlay asset leaves
        // textAsset null, and reading its bytes then throws.
        if (DesignMode == enumDesignMode.ModeForcePlayRecord || DesignMode == enumDesignMode.ModeNormal)
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Design/recordPlay");
            MemoryStream file = new MemoryStream(textAsset.bytes);
            BinaryFormatter bf = new BinaryFormatter();
            // The cast must match the List<AutoPlayPositionStore> type that EndRecord serialises
            // into the same resource.
            ListAutoPlayPosition = (List<AutoPlayPositionStore>)bf.Deserialize(file);
            file.Close();

            //Text
            HudManager._this.IntroText.gameObject.SetActive(true);
            ListIntroText = HudManager._this.IntroText.GetComponentsInChildren<CanvasGroup>();
            // Starts at 1 so the first CanvasGroup stays visible, while panels 1 onward wait
            // hidden for the coroutine to fade them in.
            for(int i=1; i<ListIntroText.Length; i++)
            {
                ListIntroText[i].gameObject.SetActive(false);
            }
        }
    }

    public void AddPosition(Vector3 position, Vector3 Eul)
    {
        // Only the recording state captures; FixedUpdate calls this every physics step, so the
        // list holds one entry per fixed step recorded.
        if (State == 100+1)
        {
            AutoPlayPositionStore pos = new AutoPlayPositionStore();
            pos.Position = new Vector3Store(position.x, position.y, position.z);
            pos.Eul = new Vector3Store(Eul.x, Eul.y, Eul.z);
            pos.Action = enumAutoPlayAction.none;

            ListAutoPlayPosition.Add(pos);
        }
    }

    /// <summary>
    /// Tags the newest frame rather than adding one. At least one frame must already be in the
    /// list, because Count - 1 indexes it.
    /// </summary>
    public void AddAction(enumAutoPlayAction action)
    {
        if (State == 100 + 1)
        {
            AutoPlayPositionStore pos = ListAutoPlayPosition[ListAutoPlayPosition.Count - 1];
            // Two inputs within one physics step would overwrite each other, so the second one
            // logs and pauses the editor through Debug.Break so the take can be recorded again.
            if (pos.Action == enumAutoPlayAction.none)
            {
                pos.Action = action;
            }
            else
            {
                Debug.Log("Slow hand pls, Record again -.-' !!!!");
                Debug.Break();
            }
        }
    }

    public void StartRecord()
    {
        State = 100 + 1;
    }

    /// <summary>
    /// In the recording state, writes the whole list to a path relative to the project folder,
    /// which is the file Init later loads. During replay it only moves State to 102.
    /// </summary>
    public void EndRecord()
    {
        if (State == 100 + 1)
        {
            //End
            State = 0;

            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create("Assets/GamePlay/Resources/Design/recordPlay.txt");
            bf.Serialize(file, ListAutoPlayPosition);

            file.Close();
        }
        else if(State== 100 + 11)
        {
            //Force end
            State = 100 + 2;
        }
    }

    /// <summary>
    /// Restarts replay from frame 0 and turns off gravity, because every step sets the position
    /// directly. It also starts the intro coroutine, which needs at least nine CanvasGroups from
    /// Init.
    /// </summary>
    public void StartPlayRecord()
    {
        State = 10 + 1;
        currentIndex = 0;

        State = 100 + 11;
        MainCharacter._this._rigidbody.useGravity = false;

        StartCoroutine(PlayAnimIntroText());
    }
    /// <summary>
    /// True only while frames are still being replayed; false after 112 or after a forced end
    /// (102).
    /// </summary>
    public bool IsPlayingRecord()
    {
        return State == 100 + 11;
    }
    /// <summary>
    /// Applies one frame per physics step: it places and rotates the character first, then fires
    /// the recorded input, so each handler runs from the recorded pose.
    /// </summary>
    void UpdatePlayRecordPosition()
    {
        AutoPlayPositionStore pos = ListAutoPlayPosition[currentIndex];
        MainCharacter._this._transform.position = pos.Position.GetVector3();
        MainCharacter._this._transform.eulerAngles = pos.Eul.GetVector3();

        //Execute
        switch (pos.Action)
        {
            case enumAutoPlayAction.jump:
                MainCharacter._this.Jump();
                break;

            case enumAutoPlayAction.jumpEnd:
                MainCharacter._this.JumpEnd();
                break;

            case enumAutoPlayAction.left:
                MainCharacter._this.TouchLeftBegin();
                break;

            case enumAutoPlayAction.leftEnd:
                MainCharacter._this.TouchLeftEnd();
                break;

            case enumAutoPlayAction.right:
                MainCharacter._this.TouchRightBegin();
                break;

            case enumAutoPlayAction.rightEnd:
                MainCharacter._this.TouchRightEnd();
                break;
        }

        //next
        currentIndex++;
        // With 3 frames, steps play indices 0, 1 and 2; currentIndex then becomes 3, which is at
        // least Count, so State becomes 112 and FixedUpdate stops replaying.
        if (currentIndex >= ListAutoPlayPosition.Count)
        {
            //call back
            State = 100 + 12;
        }
    }

    /// <summary>
    /// Capture and replay both run at the physics rate, so replay steps line up one to one with
    /// recorded steps.
    /// </summary>
    void FixedUpdate()
    {
        if (State == 100 + 1)
        {
            AddPosition(MainCharacter._this._transform.position, MainCharacter._this._transform.eulerAngles);
        }
        else if (State == 100 + 11)
        {
            UpdatePlayRecordPosition();
        }

    }

    /// <summary>
    /// Each panel is set to alpha 0, enabled, faded in, held, faded out and disabled. The waits add
    /// up to 36.75 seconds of scaled game time.
    /// </summary>
    IEnumerator PlayAnimIntroText()
    {
        // The first panel runs at half speed. WaitForSeconds counts scaled time, so the 2 second
        // wait below lasts about 4 real seconds, and physics steps, and with them the replay, also
        // slow to half rate.
        Time.timeScale = 0.5f;
        int introIndex = 1;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.25f);
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1;
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 2;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // 0.5 second fade plus a 4 second hold for panel 2.
        yield return new WaitForSeconds(4f);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 3;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(3f);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        // Waits 1.25 seconds for a 0.5 second fade, leaving a 0.75 second pause before the panel
        // is disabled.
        yield return new WaitForSeconds(1.25f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 4;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(2.5f);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);
        // A 2 second gap with no panel shown before panel 5.
        yield return new WaitForSeconds(2f);

        introIndex = 5;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(3.5f);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 6;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(1.5f);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 7;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(2f);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);

        // The last panel starts 100 units below its resting local Y and slides up to 0 over 2
        // seconds with ease-in-out while it fades in.
        CharacterSoundPlay._this.PlaySoundFlyingLogo();
        introIndex = 8;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);

        Vector3 currentPosition = ListIntroText[introIndex].transform.localPosition;
        currentPosition.y = -100;
        ListIntroText[introIndex].transform.localPosition = currentPosition;

        LeanTween.moveLocalY(ListIntroText[introIndex].gameObject, 0, 2).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 2);
        yield return new WaitForSeconds(2f);
        yield return new WaitForSeconds(4f);

        // After the 2 second entrance and a 4 second hold, stops the music and ends the camera's
        // intro mode before the logo fades out.
        SoundBackGroundManager._this.StopBackGroundMusic();
        CameraControl._this.EndIntroMode();

        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(1f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        // Marks the end only if replay is still running. If the frames ran out first, State is
        // already 112; after a forced end it stays 102.
        if (State == 100 + 11)
        {
            //End
            State = 100 + 12;
        }

    }
}
