/*
 * Creates one copy of an assigned prefab as a child of this object on demand, resets its local
 * placement, and switches the first MeshCollider found in it on or off to match IsUseColider. The
 * copy and its collider are cached in fields, so repeated calls reuse the same instance instead of
 * instantiating again. When colliders are off and the quality level is 0, nothing is created or
 * re-placed, and the call returns whatever copy is already cached, which may be null.
 */
using UnityEngine;

public class ObstacleGenModel : MonoBehaviour
{
    public GameObject ModelGen;

    GameObject objectGen;
    MeshCollider meshcolider;
    public bool IsUseColider = true;

    public GameObject InitPrefab()
    {
        if (ModelGen != null)
        {

            bool isInit = true;
            if (IsUseColider == false && QualitySettings.GetQualityLevel() == 0) //muc do thap!
            {
                isInit = false;
            }

            if (isInit)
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
                objectGen.transform.localScale = Vector3.one;

                // The lookup repeats only while no collider is cached, so a copy without one is
                // searched again on every call.
                if (meshcolider == null)
                {
                    meshcolider = objectGen.GetComponentInChildren<MeshCollider>();
                }

                if (meshcolider != null)
                {
                    meshcolider.transform.localScale = Vector3.one;
                    meshcolider.transform.localRotation = Quaternion.identity;
                    meshcolider.enabled = IsUseColider;
                }
            }
        }

        return objectGen;
    }
}
