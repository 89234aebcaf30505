// Stand-in for HOTween (Holoville): ABSTweenComponent (play state and time of a tween) and Tweener (the
// named properties or fields of one target, set by reflection as the time runs on the frame loop).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        internal float m_Duration;
        internal float m_Delay;
        internal float m_DelayLeft;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal float m_FullElapsed;
        internal bool m_Backwards;
        internal bool m_Paused;
        internal bool m_Complete;
        internal bool m_Destroyed;
        internal bool m_AutoKill = true;
        internal float m_TimeScale = 1f;
        internal string m_Id = "";

        public string id
        {
            get { return m_Id; }
        }

        public bool isPaused
        {
            get { return m_Paused; }
        }

        public bool isComplete
        {
            get { return m_Complete; }
        }

        // -1: forever.
        public int loops
        {
            get { return m_Loops; }
            set { m_Loops = value; }
        }

        public float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = value; }
        }

        // The time played, loops included, delay excluded. Setting it moves the target there.
        public float position
        {
            get { return m_FullElapsed; }
            set { Seek(value); }
        }

        public void Play()
        {
            m_Paused = false;
        }

        public void PlayForward()
        {
            m_Backwards = false;
            m_Paused = false;
        }

        public void PlayBackwards()
        {
            m_Backwards = true;
            m_Complete = false;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        // From the start (delay included), playing forward.
        public void Restart()
        {
            if (m_Destroyed)
            {
                return;
            }
            m_Backwards = false;
            m_Paused = false;
            m_Complete = false;
            m_DelayLeft = m_Delay;
            m_FullElapsed = 0;
            if (IsStarted())
            {
                Apply();
            }
        }

        // Moves to the time and pauses there; true when that is the end.
        public bool GoTo(float pTime)
        {
            if (m_Destroyed)
            {
                return false;
            }
            Seek(pTime);
            m_Paused = true;
            return m_Complete;
        }

        public void Kill()
        {
            m_Destroyed = true;
        }

        internal abstract bool IsStarted();
        internal abstract void Startup();
        internal abstract void SetAt(float pFactor);
        internal abstract void DoComplete();
        internal abstract bool TargetGone();

        internal float TotalTime()
        {
            return m_Loops < 0 ? float.MaxValue : m_Duration * System.Math.Max(m_Loops, 1);
        }

        internal void Seek(float pTime)
        {
            if (m_Destroyed || TargetGone())
            {
                return;
            }
            if (!IsStarted())
            {
                Startup();
            }
            float total = TotalTime();
            m_FullElapsed = Mathf.Clamp(pTime, 0, total);
            m_DelayLeft = 0;
            m_Complete = m_FullElapsed >= total;
            Apply();
        }

        internal void Step(float pDeltaTime)
        {
            if (m_Destroyed || m_Paused || m_Complete)
            {
                return;
            }
            if (TargetGone())
            {
                m_Destroyed = true;
                return;
            }
            float dt = pDeltaTime * m_TimeScale;
            if (!m_Backwards && m_DelayLeft > 0)
            {
                m_DelayLeft -= dt;
                if (m_DelayLeft > 0)
                {
                    return;
                }
                dt = -m_DelayLeft;
                m_DelayLeft = 0;
            }
            if (!IsStarted())
            {
                Startup();
            }
            if (m_Backwards)
            {
                m_FullElapsed -= dt;
                if (m_FullElapsed <= 0)
                {
                    m_FullElapsed = 0;
                    m_Paused = true;
                }
                Apply();
                return;
            }
            float total = TotalTime();
            m_FullElapsed += dt;
            if (m_Duration <= 0 || m_FullElapsed >= total)
            {
                m_FullElapsed = m_Duration <= 0 ? 0 : total;
                m_Complete = true;
                if (m_Duration <= 0)
                {
                    SetAt(1f);
                }
                else
                {
                    Apply();
                }
                if (m_AutoKill)
                {
                    m_Destroyed = true;
                }
                DoComplete();
                return;
            }
            Apply();
        }

        private void Apply()
        {
            if (m_Duration <= 0)
            {
                SetAt(m_FullElapsed > 0 || m_Complete ? 1f : 0f);
                return;
            }
            int loop = (int)(m_FullElapsed / m_Duration);
            float local = m_FullElapsed - loop * m_Duration;
            if (m_Loops >= 0 && loop >= System.Math.Max(m_Loops, 1))
            {
                loop = System.Math.Max(m_Loops, 1) - 1;
                local = m_Duration;
            }
            float factor = local / m_Duration;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                factor = 1f - factor;
            }
            SetAt(factor);
        }
    }
}

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        private class PropTween
        {
            public PropertyInfo property;
            public FieldInfo field;
            public object endVal;
            public bool isRelative;
            public ABSTweenPlugin plugin;
            public object from;
            public object to;
        }

        private object m_Target;
        private bool m_IsFrom;
        private bool m_Started;
        private List<PropTween> m_Props = new List<PropTween>();
        private TweenDelegate.TweenCallback m_OnComplete;
        private TweenDelegate.TweenCallbackWParms m_OnCompleteWParms;
        private object[] m_OnCompleteParms;

        internal Tweener(object pTarget, float pDuration, TweenParms pParms, bool pIsFrom)
        {
            m_Target = pTarget;
            m_IsFrom = pIsFrom;
            m_Duration = pDuration;
            m_Delay = pParms.delay;
            m_DelayLeft = pParms.delay;
            m_Loops = pParms.loops;
            m_LoopType = pParms.loopType;
            m_AutoKill = pParms.autoKill;
            m_OnComplete = pParms.onComplete;
            m_OnCompleteWParms = pParms.onCompleteWParms;
            m_OnCompleteParms = pParms.onCompleteParms;
            System.Type type = pTarget.GetType();
            foreach (TweenParms.PropData data in pParms.props)
            {
                PropTween prop = new PropTween();
                prop.property = type.GetProperty(data.name, BindingFlags.Public | BindingFlags.Instance);
                if (prop.property == null)
                {
                    prop.field = type.GetField(data.name, BindingFlags.Public | BindingFlags.Instance);
                    if (prop.field == null)
                    {
                        Debug.LogWarning("HOTween: " + type.Name + " has no property or field named \"" + data.name + "\"");
                        continue;
                    }
                }
                prop.endVal = data.value;
                prop.isRelative = data.isRelative;
                prop.plugin = data.value as ABSTweenPlugin;
                m_Props.Add(prop);
            }
            if (m_IsFrom)
            {
                Startup();
                SetAt(0f);
            }
        }

        internal override bool IsStarted()
        {
            return m_Started;
        }

        internal override bool TargetGone()
        {
            Object unityObject = m_Target as Object;
            return m_Target is Object && unityObject == null;
        }

        internal override void Startup()
        {
            m_Started = true;
            foreach (PropTween prop in m_Props)
            {
                object current = prop.property != null ? prop.property.GetValue(m_Target, null) : prop.field.GetValue(m_Target);
                if (prop.plugin != null)
                {
                    prop.plugin.Startup(current);
                    continue;
                }
                object value = ToType(prop.endVal, current);
                if (prop.isRelative)
                {
                    value = Add(current, value);
                }
                prop.from = m_IsFrom ? value : current;
                prop.to = m_IsFrom ? current : value;
            }
        }

        internal override void SetAt(float pFactor)
        {
            foreach (PropTween prop in m_Props)
            {
                object value = prop.plugin != null ? prop.plugin.Evaluate(pFactor) : Lerp(prop.from, prop.to, pFactor);
                if (prop.property != null)
                {
                    prop.property.SetValue(m_Target, value, null);
                }
                else
                {
                    prop.field.SetValue(m_Target, value);
                }
                if (prop.plugin != null)
                {
                    prop.plugin.AfterSet(m_Target, pFactor);
                }
            }
        }

        internal override void DoComplete()
        {
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
            if (m_OnCompleteWParms != null)
            {
                m_OnCompleteWParms(new TweenEvent(m_OnCompleteParms));
            }
        }

        private static object ToType(object pValue, object pLike)
        {
            if (pLike is float && !(pValue is float))
            {
                return System.Convert.ToSingle(pValue);
            }
            if (pLike is int && !(pValue is int))
            {
                return System.Convert.ToInt32(pValue);
            }
            return pValue;
        }

        private static object Add(object pA, object pB)
        {
            if (pA is float)
            {
                return (float)pA + (float)pB;
            }
            if (pA is int)
            {
                return (int)pA + (int)pB;
            }
            if (pA is Vector3)
            {
                Vector3 a = (Vector3)pA, b = (Vector3)pB;
                return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
            }
            if (pA is Vector2)
            {
                Vector2 a = (Vector2)pA, b = (Vector2)pB;
                return new Vector2(a.x + b.x, a.y + b.y);
            }
            if (pA is Color)
            {
                Color a = (Color)pA, b = (Color)pB;
                return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
            }
            return pB;
        }

        private static object Lerp(object pA, object pB, float pT)
        {
            if (pA is float)
            {
                float a = (float)pA, b = (float)pB;
                return a + (b - a) * pT;
            }
            if (pA is int)
            {
                int a = (int)pA, b = (int)pB;
                return (int)System.Math.Round(a + (b - a) * pT);
            }
            if (pA is Vector3)
            {
                Vector3 a = (Vector3)pA, b = (Vector3)pB;
                return new Vector3(a.x + (b.x - a.x) * pT, a.y + (b.y - a.y) * pT, a.z + (b.z - a.z) * pT);
            }
            if (pA is Vector2)
            {
                Vector2 a = (Vector2)pA, b = (Vector2)pB;
                return new Vector2(a.x + (b.x - a.x) * pT, a.y + (b.y - a.y) * pT);
            }
            if (pA is Color)
            {
                Color a = (Color)pA, b = (Color)pB;
                return new Color(a.r + (b.r - a.r) * pT, a.g + (b.g - a.g) * pT, a.b + (b.b - a.b) * pT, a.a + (b.a - a.a) * pT);
            }
            if (pA is Quaternion)
            {
                Quaternion a = (Quaternion)pA, b = (Quaternion)pB;
                float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1f : 1f;
                float x = a.x + (sign * b.x - a.x) * pT, y = a.y + (sign * b.y - a.y) * pT;
                float z = a.z + (sign * b.z - a.z) * pT, w = a.w + (sign * b.w - a.w) * pT;
                float length = (float)System.Math.Sqrt(x * x + y * y + z * z + w * w);
                return length > 0 ? new Quaternion(x / length, y / length, z / length, w / length) : b;
            }
            return pT < 1f ? pA : pB;
        }
    }
}
