/*
 * Shows one pooled foot-dust effect at a position for the length of its particle system, then
 * deactivates so its manager can hand it out again. The timing coroutine runs on the manager's
 * static instance because this object is inactive when Init is called.
 */
using UnityEngine;
using System.Collections;

public class ParticalFoot : MonoBehaviour 
{
    public ParticleSystem _partical;

    Coroutine _currentCoroutine;
    void Awake()
    {
        _currentCoroutine = null;
    }
    public void Init(Vector3 position)
    {
        this.transform.position = position;

        // Restarting cancels a pending hide left over from an earlier run.
        if (_currentCoroutine != null)
        {
            ParticalFootManager._this.StopCoroutine(_currentCoroutine);
        }
        _currentCoroutine = ParticalFootManager._this.StartCoroutine(PlayPartical());
    }

    IEnumerator PlayPartical()
    {
        this.gameObject.SetActive(true);
        _partical.Play();
        yield return new WaitForSeconds(_partical.duration);
        this.gameObject.SetActive(false);
    }
}
