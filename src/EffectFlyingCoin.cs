/*
 * Pools UI coin sprites that fly from a collected coin's screen position to the coin counter.
 * Start builds Cached slots from Model, with slot 0 being Model itself, and records the target
 * position once, so later moves of the target are not followed. AddFlyingCoin takes the first slot
 * in state -1, places it at the world point converted to screen pixels, plays its particles and
 * starts the flight. When a flight ends, the slot is freed, the counter burst plays and the coin
 * is credited to the character, so the total rises only after the 0.75 s flight. If every slot is
 * busy, no flight starts and this path credits nothing.
 */
using UnityEngine;
using System.Collections;
using Obrenex.Util;

public class EffectFlyingCoin : MonoBehaviour {
    public static EffectFlyingCoin _this;
    public GameObject Model;
    public RectTransform TargetFlying;
    public int Cached = 30;

    private ModelDetail[] listModel;
    private Vector2 targetPosition;
    void Awake()
    {
        _this = this;
    }
    void Start()
    {
        listModel = new ModelDetail[Cached];
        for (int i = 0; i < listModel.Length; i++)
        {
            listModel[i] = new ModelDetail();
            if (i == 0)
            {
                listModel[i].pointer = Model;
            }
            else
            {
                listModel[i].pointer = Instantiate(Model);
                listModel[i].pointer.transform.SetParent(this.transform);
                listModel[i].pointer.transform.localScale = Model.transform.localScale;
            }
            listModel[i].partical = listModel[i].pointer.GetComponent<ParticleSystem>();
            listModel[i].currentCoroutine = null;
        }
        targetPosition = TargetFlying.position;
        Respawn();
    }
    public void Respawn()
    {
        for (int i = 0; i < listModel.Length; i++)
        {
            listModel[i].pointer.SetActive(false);
            if (listModel[i].currentCoroutine != null)
            {
                StopCoroutine(listModel[i].currentCoroutine);
                listModel[i].currentCoroutine = null;
            }
            listModel[i].state = -1;
        }
    }
    public void AddFlyingCoin(Vector3 positionStart)
    {
        for (int i = 0; i < listModel.Length; i++)
        {
            if (listModel[i].state == -1)
            {
                // Viewport coordinates run 0..1 and are scaled by the screen size; viewport (0.5,
                // 0.25) on a 1920x1080 screen becomes (960, 270).
                Vector3 viewportPosition = Camera.main.WorldToViewportPoint(positionStart);
                float newPositionX = viewportPosition.x * Screen.width;
                float newPositionY = viewportPosition.y * Screen.height;
                Vector2 newPosition = new Vector2(newPositionX, newPositionY);
                listModel[i].pointer.SetActive(true);
                listModel[i].basePosition = newPosition;
                listModel[i].pointer.transform.position = newPosition;
                listModel[i].state = 0;
                listModel[i].partical.Play();
                listModel[i].currentCoroutine = StartCoroutine(PlayAnimator(i));
                break;
            }
        }
    }
    /// <summary>
    /// An index is passed instead of a ModelDetail because the struct would be copied; reading
    /// listModel[index] each frame sees the live entry.
    /// </summary>
    IEnumerator PlayAnimator(int index)
    {
        float currentTime = 0;
        float timePlay = 0.75f;
        Vector2 newPosition;
        while (currentTime <= timePlay)
        {
            // X eases out while Y eases in, so the sprite follows a curve toward the counter
            // rather than a straight line.
            float t = currentTime / timePlay;
            float newPositionX = StaticFunction.EaseOutSine(listModel[index].basePosition.x, targetPosition.x, t);
            float newPositionY = StaticFunction.EaseInSine(listModel[index].basePosition.y, targetPosition.y, t);
            newPosition = new Vector2(newPositionX, newPositionY);
            listModel[index].pointer.transform.position = newPosition;
            currentTime += Time.deltaTime;
            yield return null;
        }
        // Respawn stops this coroutine, so an interrupted flight never reaches the credit below.
        listModel[index].pointer.SetActive(false);
        listModel[index].state = -1;
        CoinEatingEffectManager._this.AddPartical();
        MainCharacter._this.AddCoin();
    }
    struct ModelDetail
    {
        public GameObject pointer;
        public Vector2 basePosition;
        public Coroutine currentCoroutine;
        public int state;
        public ParticleSystem partical;
    }
}
