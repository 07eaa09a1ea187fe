/*
 * Plays one pooled cloud-smoke effect at a given position and yaw after a random delay, then hides
 * itself and returns to its manager to be placed again. The coroutine runs on the manager because
 * this object is inactive while it waits, and Unity cannot start a coroutine on an inactive
 * object.
 */
using UnityEngine;
using System.Collections;

public class ParticalCloudSmoke : MonoBehaviour 
{
    public ParticleSystem _partical;

    public float OffsetCheat = 0.5f;

    Coroutine _currentCoroutine;

    public float TimeStartMin = 0.5f;
    public float TimeStartMax = 1.0f;

    void Awake()
    {
        _currentCoroutine = null;
    }

    public void Init(Vector3 position, float eulY, ParticalCloudSmokeManager particalCloudSmokeManager)
    {
        _particalCloudSmokeManager = particalCloudSmokeManager;

        this.transform.position = position;

        Vector3 eul = this.transform.eulerAngles;
        eul.y = eulY;
        this.transform.eulerAngles = eul;

        // Cancelling the pending run stops two timers from toggling the same object.
        if (_currentCoroutine != null)
        {
            _particalCloudSmokeManager.StopCoroutine(_currentCoroutine);
        }
        // The delay is random between TimeStartMin and TimeStartMax, and the visible time is the
        // system duration plus OffsetCheat, for example 2 + 0.5 = 2.5 s.
        _currentCoroutine = _particalCloudSmokeManager.StartCoroutine(PlayPartical(Random.Range(TimeStartMin, TimeStartMax), _partical.duration + OffsetCheat));
    }

    ParticalCloudSmokeManager _particalCloudSmokeManager;

    IEnumerator PlayPartical(float startTime, float duration)
    {
        yield return new WaitForSeconds(startTime);

        this.gameObject.SetActive(true);
        _partical.Play();
        yield return new WaitForSeconds(duration);
        this.gameObject.SetActive(false);

        // Handing itself back makes the manager place it again, so each cloud keeps cycling for as
        // long as quality allows.
        _particalCloudSmokeManager.AddPartical(this);
    }
}
