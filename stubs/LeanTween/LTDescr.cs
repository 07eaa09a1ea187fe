// Stand-in for LeanTween's LTDescr: one running tween. The game sets its ease, its completion
// callback and whether it runs on real time; LeanTween.Tick advances it.
using System;

public class LTDescr
{
    internal readonly UnityEngine.GameObject gameObject;
    internal readonly UnityEngine.Object target;
    internal readonly float time;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal bool useEstimatedTime;
    internal Action onComplete;
    internal bool alive = true;

    private readonly Action m_Begin;
    private readonly Action<float> m_Update;
    private readonly Action m_Finish;
    private bool m_Started;
    private float m_Passed;

    // begin reads the start value from the target, update applies the eased ratio (0..1, more
    // for an overshooting ease), finish sets the exact end value.
    internal LTDescr(UnityEngine.GameObject gameObject, UnityEngine.Object target, float time, Action begin, Action<float> update, Action finish)
    {
        this.gameObject = gameObject;
        this.target = target;
        this.time = time;
        m_Begin = begin;
        m_Update = update;
        m_Finish = finish;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    // True when the object it animates has been destroyed (Unity's null rule).
    internal bool TargetGone
    {
        get
        {
            if (gameObject == null)
            {
                return true;
            }
            return !ReferenceEquals(target, null) && target == null;
        }
    }

    // Advances the tween by dt seconds; returns true when it has reached its end value.
    internal bool Step(float dt)
    {
        if (!m_Started)
        {
            m_Started = true;
            m_Begin();
        }
        if (dt > 0f)
        {
            m_Passed += dt;
        }
        if (time <= 0f || m_Passed >= time)
        {
            m_Finish();
            return true;
        }
        m_Update(LeanTween.Ease(easeType, m_Passed / time));
        return false;
    }
}
