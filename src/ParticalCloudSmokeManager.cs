/*
 * Keeps a fixed pool of cloud-smoke effects and scatters them in a box ahead of and below the main
 * character, re-placing each one when it finishes. Start builds the pool from the existing first
 * child plus Cached − 1 copies of _model, then places all of them. The effects run only above
 * quality level 4; at or below it the manager switches its own object off. Awake stores this
 * instance in a static field that the clouds and other code use.
 */
using UnityEngine;

public class ParticalCloudSmokeManager : MonoBehaviour 
{
    public static ParticalCloudSmokeManager _this;
    public ParticalCloudSmoke _model;

    public float DeltaY;

    public int Cached = 20;
    ParticalCloudSmoke[] _listPartical;

    public float Width = 100;
    public float Height = 100;
    public float Far = 100;

    void Awake()
    {
        _this = this;
    }

    void Start()
    {
        _listPartical = new ParticalCloudSmoke[Cached];
        // Slot 0 reuses the existing first child, so this object needs at least one child that
        // carries the cloud component.
        _listPartical[0] = this.transform.GetChild(0).GetComponent<ParticalCloudSmoke>();
        Transform parent = this.transform;
        for (int i = 1; i < _listPartical.Length; i++)
        {
            ParticalCloudSmoke obj = GameObject.Instantiate(_model, Vector3.zero, Quaternion.identity);
            obj.transform.parent = parent;
            _listPartical[i] = obj;
        }

        Respawn();

        OnChangeQualitySetting();
    }

    public void Respawn()
    {
        foreach(ParticalCloudSmoke partical in _listPartical)
        {
            partical.gameObject.SetActive(false);
            AddPartical(partical);
        }
    }

    public void OnChangeQualitySetting()
    {
        // Levels 0 to 4 deactivate the whole manager, which also stops the cloud coroutines it is
        // running.
        if (QualitySettings.GetQualityLevel() <= 4)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    public void AddPartical(ParticalCloudSmoke cloud)
    {
        // At low quality the cloud is not placed again, so its cycle ends until Respawn runs.
        if (QualitySettings.GetQualityLevel() <= 4)
        {
            return;
        }

        Vector3 pos = MainCharacter._this._transform.position;
        float eulY = MainCharacter._this._transform.eulerAngles.y;
        // The cloud is placed a random 0..Far ahead and a random 0..Height plus DeltaY below the
        // character; with Far and Height at 100 and DeltaY at 0, that gives 0–100 ahead and 0–100
        // below.
        pos += MainCharacter._this._transform.forward * UnityEngine.Random.Range(0.0f, Far);
        pos += -MainCharacter._this._transform.up * (UnityEngine.Random.Range(0.0f, Height) + DeltaY);

        // Range(0, 2) returns 0 or 1, so the cloud goes to the left or right of the path by up to
        // half of Width, for example up to 50 units when Width is 100.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            pos += -MainCharacter._this._transform.right * UnityEngine.Random.Range(0.0f, Width * 0.5f);
        }
        else if (rand == 1)
        {
            pos += MainCharacter._this._transform.right * UnityEngine.Random.Range(0.0f, Width * 0.5f);
        }

        cloud.Init(pos, eulY, this);
    }
}
