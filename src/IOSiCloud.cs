/*
 * Cloud-sync component reached through the static _this set in Awake. CheckDataFromCloud calls
 * back immediately, before returning, with SaveGame.SynResult.NotSupport and null data.
 */
using System;
using UnityEngine;

public class IOSIcloud : MonoBehaviour
{
    public static IOSIcloud _this;
    void Awake()
    {
        _this = this;
    }
    void Start()
    {
    }

    int CloudKeyValueHandle = -1;

    Action<SaveGame.SynResult, byte[]> actionOnComplete;
    public void CheckDataFromCloud(Action<SaveGame.SynResult, byte[]> onComplete)
    {
        onComplete(SaveGame.SynResult.NotSupport, null);
    }

    Action<bool> actionSynData;
    public void SynDataToCloud(byte[] data, Action<bool> onComplete)
    {
    }
}
