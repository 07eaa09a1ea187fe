/*
 * Holds a pool of 20 foot-dust effects, made of the existing first child plus 19 copies of _model,
 * and hides all of them at Start. AddPartical plays the first inactive effect at the given
 * position; an inactive object counts as free, and if every effect is playing the request is
 * dropped.
 */
using UnityEngine;

public class ParticalFootManager : MonoBehaviour 
{
    public static ParticalFootManager _this;
    public ParticalFoot _model;
    private int Cached = 20;

    ParticalFoot[] _listPartical;

    void Awake()
    {
        _this = this;
    }
	// Use this for initialization
	void Start () 
    {
        _listPartical = new ParticalFoot[Cached];
        // Slot 0 is the first child, so this object needs a child that carries the foot-dust
        // component.
        _listPartical[0] = this.transform.GetChild(0).GetComponent<ParticalFoot>();
        Transform parent = this.transform;
        for (int i = 1; i < _listPartical.Length; i++)
        {
            ParticalFoot obj = GameObject.Instantiate(_model, Vector3.zero, Quaternion.identity);
            obj.transform.parent = parent;
            _listPartical[i] = obj;
        }

        Respawn();
	}

    public void Respawn()
    {
        for (int i = 0; i < _listPartical.Length; i++)
        {
            _listPartical[i].gameObject.SetActive(false);
        }
    }

    public void AddPartical(Vector3 position)
    {
        for (int i = 0; i < _listPartical.Length; i++)
        {
            // The check uses activeSelf, so it depends only on each effect's own active flag and
            // not on its parents.
            if (!_listPartical[i].gameObject.activeSelf)
            {
                _listPartical[i].Init(position);
                break;
            }
        }
    }
}
