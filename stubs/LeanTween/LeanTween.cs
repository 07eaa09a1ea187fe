// Stand-in for LeanTween (the tweening library): the tweens the game starts, run for real.
// Each function reads its start value from the target when the tween starts (its first tick),
// moves the property along the chosen ease over its time, sets the exact end value on its last
// step and then calls its onComplete. Tweens run on scaled time unless setUseEstimatedTime(true).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    private static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    // CanvasGroup.alpha
    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Add(canvasGroup.gameObject, canvasGroup, time,
            () => { from = canvasGroup.alpha; },
            (float k) => { canvasGroup.alpha = from + (to - from) * k; },
            () => { canvasGroup.alpha = to; });
    }

    // The alpha of the Graphic (Image, Text, ...) on that object.
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        Graphic graphic = rectTransform.GetComponent<Graphic>();
        float from = 0f;
        return Add(rectTransform.gameObject, graphic, time,
            () =>
            {
                if (graphic != null)
                {
                    from = graphic.color.a;
                }
            },
            (float k) => SetAlpha(graphic, from + (to - from) * k),
            () => SetAlpha(graphic, to));
    }

    // The colour (alpha included) of the Graphic on that object.
    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        return TweenColor(rectTransform, rectTransform.GetComponent<Graphic>(), to, time);
    }

    // The colour (alpha included) of the Text on that object.
    public static LTDescr colorText(RectTransform rectTransform, Color to, float time)
    {
        return TweenColor(rectTransform, rectTransform.GetComponent<Text>(), to, time);
    }

    // transform.localPosition.x
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        return Add(gameObject, null, time,
            () => { from = t.localPosition.x; },
            (float k) => SetLocalX(t, from + (to - from) * k),
            () => SetLocalX(t, to));
    }

    // transform.localPosition.y
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        return Add(gameObject, null, time,
            () => { from = t.localPosition.y; },
            (float k) => SetLocalY(t, from + (to - from) * k),
            () => SetLocalY(t, to));
    }

    // transform.position (world)
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        return Add(gameObject, null, time,
            () => { from = t.position; },
            (float k) => { t.position = from + (to - from) * k; },
            () => { t.position = to; });
    }

    // transform.eulerAngles (world); each axis turns the short way round to its target angle.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        Vector3 delta = Vector3.zero;
        return Add(gameObject, null, time,
            () =>
            {
                from = t.eulerAngles;
                delta = new Vector3(DeltaAngle(from.x, to.x), DeltaAngle(from.y, to.y), DeltaAngle(from.z, to.z));
            },
            (float k) => { t.eulerAngles = from + delta * k; },
            () => { t.eulerAngles = to; });
    }

    // transform.eulerAngles.x (world), the short way round; y and z are left as they are.
    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        float delta = 0f;
        return Add(gameObject, null, time,
            () =>
            {
                from = t.eulerAngles.x;
                delta = DeltaAngle(from, to);
            },
            (float k) => SetEulerX(t, from + delta * k),
            () => SetEulerX(t, to));
    }

    // Calls onUpdate with the value going from "from" to "to".
    public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
    {
        return Add(gameObject, null, time,
            () => { },
            (float k) => onUpdate(from + (to - from) * k),
            () => onUpdate(to));
    }

    // Stops every tween on that object without calling their onComplete.
    public static void cancel(GameObject gameObject)
    {
        for (int i = s_Tweens.Count - 1; i >= 0; i--)
        {
            LTDescr d = s_Tweens[i];
            if (ReferenceEquals(d.gameObject, gameObject))
            {
                d.alive = false;
                s_Tweens.RemoveAt(i);
            }
        }
    }

    // Not LeanTween API: the host's frame loop calls this once per frame (after LateUpdate) with
    // the frame's scaled and real (unscaled) delta time. Tweens added during the tick start on
    // the next one; a tween whose object was destroyed is dropped.
    public static void Tick(float scaledDeltaTime, float unscaledDeltaTime)
    {
        if (s_Tweens.Count == 0)
        {
            return;
        }
        LTDescr[] running = s_Tweens.ToArray();
        for (int i = 0; i < running.Length; i++)
        {
            LTDescr d = running[i];
            if (!d.alive)
            {
                continue;
            }
            if (d.TargetGone)
            {
                Remove(d);
                continue;
            }
            try
            {
                if (d.Step(d.useEstimatedTime ? unscaledDeltaTime : scaledDeltaTime))
                {
                    Remove(d);
                    if (d.onComplete != null)
                    {
                        d.onComplete();
                    }
                }
            }
            catch (Exception e)
            {
                // An exception in a tween's update or callback is logged, as Unity does, and the frame goes on.
                Remove(d);
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    // Not LeanTween API: drops every tween (the host calls it when it builds a fresh scene).
    public static void Reset()
    {
        for (int i = 0; i < s_Tweens.Count; i++)
        {
            s_Tweens[i].alive = false;
        }
        s_Tweens.Clear();
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeOutQuad:
                return t * (2f - t);
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeOutQuart:
            {
                float u = 1f - t;
                return 1f - u * u * u * u;
            }
            case LeanTweenType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2.0);
            case LeanTweenType.easeOutBack:
            {
                const float s = 1.70158f;
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            }
            case LeanTweenType.easeInOutCirc:
                if (t < 0.5f)
                {
                    return (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f;
                }
                else
                {
                    float u = 2f - 2f * t;
                    return ((float)Math.Sqrt(1f - u * u) + 1f) / 2f;
                }
            default:
                return t;
        }
    }

    private static LTDescr Add(GameObject gameObject, UnityEngine.Object target, float time, Action begin, Action<float> update, Action finish)
    {
        LTDescr d = new LTDescr(gameObject, target, time, begin, update, finish);
        s_Tweens.Add(d);
        return d;
    }

    private static void Remove(LTDescr d)
    {
        d.alive = false;
        s_Tweens.Remove(d);
    }

    private static LTDescr TweenColor(RectTransform rectTransform, Graphic graphic, Color to, float time)
    {
        Color from = Color.white;
        return Add(rectTransform.gameObject, graphic, time,
            () =>
            {
                if (graphic != null)
                {
                    from = graphic.color;
                }
            },
            (float k) =>
            {
                if (graphic != null)
                {
                    graphic.color = new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k,
                        from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k);
                }
            },
            () =>
            {
                if (graphic != null)
                {
                    graphic.color = to;
                }
            });
    }

    private static void SetAlpha(Graphic graphic, float a)
    {
        if (graphic != null)
        {
            Color c = graphic.color;
            c.a = a;
            graphic.color = c;
        }
    }

    private static void SetLocalX(Transform t, float x)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        t.localPosition = p;
    }

    private static void SetLocalY(Transform t, float y)
    {
        Vector3 p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    private static void SetEulerX(Transform t, float x)
    {
        Vector3 e = t.eulerAngles;
        e.x = x;
        t.eulerAngles = e;
    }

    // The signed difference from a to b in degrees, within -180..180.
    private static float DeltaAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }
}
