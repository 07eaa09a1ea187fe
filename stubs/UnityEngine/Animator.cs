// Stand-in for Unity's Animator: plays named states from plain data set on the placeholder model
// (each state's length, loop, the state it goes on to, its animation events) and moves between
// states on bool and trigger parameters. Events call the named method on the object's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate, CullUpdateTransforms, CullCompletely
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public string next;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    [Serializable]
    public class AnimatorTransition
    {
        public string from;
        public string parameter;
        public bool value = true;
        public string to;
    }

    public class RuntimeAnimatorController : Object
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        public string defaultState;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        /// <summary>
        /// cullingMode is stored but never read: every active Animator steps each frame, unlike
        /// Unity, where the mode can skip or cut updates for an Animator that isn't seen.
        /// </summary>
        public AnimatorCullingMode cullingMode;
        string _state;
        float _time;
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly HashSet<string> _triggers = new HashSet<string>();

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>
        /// layer is ignored here, unlike Unity, where it picks the layer that plays the state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            _state = stateName;
            AnimationClip clip = Clip(stateName);
            _time = clip == null ? 0 : normalizedTime * clip.length;
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
        }

        AnimationClip Clip(string state)
        {
            if (runtimeAnimatorController == null || state == null)
            {
                return null;
            }
            foreach (AnimationClip c in runtimeAnimatorController.clips)
            {
                if (c.name == state)
                {
                    return c;
                }
            }
            return null;
        }

        internal static void StepAll(float dt)
        {
            foreach (Component c in Engine.AllComponents())
            {
                if (c is Animator a && a.isActiveAndEnabled)
                {
                    a.Step(dt);
                }
            }
        }

        void Step(float dt)
        {
            if (runtimeAnimatorController == null)
            {
                return;
            }
            if (_state == null)
            {
                _state = runtimeAnimatorController.defaultState;
            }
            foreach (AnimatorTransition t in runtimeAnimatorController.transitions)
            {
                if (!string.IsNullOrEmpty(t.from) && t.from != _state)
                {
                    continue;
                }
                bool fire = _triggers.Contains(t.parameter) || (_bools.TryGetValue(t.parameter, out bool v) && v == t.value && !_triggers.Contains(t.parameter) && t.to != _state);
                if (fire)
                {
                    _triggers.Remove(t.parameter);
                    Play(t.to);
                    break;
                }
            }
            AnimationClip clip = Clip(_state);
            if (clip == null)
            {
                return;
            }
            float before = _time;
            _time += dt * speed;
            string state = _state;
            foreach (AnimationEvent e in clip.events.ToArray())
            {
                if (e.time > before && e.time <= _time || (before == 0 && e.time == 0 && _time > 0))
                {
                    object arg = e.stringParameter != null ? (object)e.stringParameter : e.intParameter;
                    foreach (Component c in gameObject._components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                        {
                            System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), e.functionName);
                            // An event whose method no script has is skipped silently here, unlike
                            // Unity, which logs an error that the event has no receiver.
                            if (m != null)
                            {
                                object[] args = m.GetParameters().Length == 0 ? null : new object[] { ConvertArg(arg, e, m.GetParameters()[0].ParameterType) };
                                m.Invoke(c, args);
                            }
                        }
                    }
                    if (_state != state)
                    {
                        return;
                    }
                }
            }
            if (_time >= clip.length)
            {
                if (!string.IsNullOrEmpty(clip.next))
                {
                    Play(clip.next);
                }
                else if (clip.loop)
                {
                    _time -= clip.length;
                }
            }
        }

        /// <summary>
        /// A parameter of type Object gets arg, the string or int, unlike Unity, which passes the
        /// event's objectReferenceParameter; this AnimationEvent has no such field.
        /// </summary>
        static object ConvertArg(object arg, AnimationEvent e, Type t)
        {
            if (t == typeof(int)) return e.intParameter;
            if (t == typeof(float)) return e.floatParameter;
            if (t == typeof(string)) return e.stringParameter;
            if (t == typeof(AnimationEvent)) return e;
            return arg;
        }
    }
}
