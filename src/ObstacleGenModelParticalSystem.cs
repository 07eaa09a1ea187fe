/*
 * Creates or reuses one child copy of a prefab at a configurable local scale, takes the copy's
 * AudioSource, and mutes it according to the saved sound setting. ConfigSoundDecord can also be
 * called on its own when that setting changes.
 */
using UnityEngine;

public class ObstacleGenModelParticalSystem : MonoBehaviour
{
    public GameObject ModelGen;
    public Vector3 Scale = Vector3.one;
    public AudioSource SoundSandEffect;
    GameObject objectGen;
    public GameObject InitPrefab()
    {
        if (ModelGen != null)
        {

            Transform parentTransform = this.transform;
                
            if (objectGen == null)
            {
                objectGen = GameObject.Instantiate(ModelGen);
            }

            objectGen.SetActive(true);
            objectGen.transform.SetParent(parentTransform);
            objectGen.transform.localPosition = Vector3.zero;
            objectGen.transform.localRotation = Quaternion.identity;
            objectGen.transform.localScale = Scale;
            // This replaces the inspector-assigned source with the copy's own, which is null if
            // the copy has no AudioSource.
            SoundSandEffect = objectGen.GetComponent<AudioSource>();
        }

        // This runs even when ModelGen is null, so an inspector-assigned source still gets its
        // mute state.
        ConfigSoundDecord();
        return objectGen;
    }

    public void ConfigSoundDecord()
    {
        if (SoundSandEffect != null)
        {
            SoundSandEffect.mute = !SaveGame._this.dataSaveDetail.isSoundOn;
        }
    }
}
