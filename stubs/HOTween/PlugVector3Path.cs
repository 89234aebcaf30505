// Stand-in for HOTween (Holoville): ABSTweenPlugin and PlugVector3Path, which moves a Vector3 along path
// points at an even speed (straight segments, also for PathType.Curved), optionally facing along the path.
using UnityEngine;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        internal abstract void Startup(object pCurrent);
        internal abstract object Evaluate(float pFactor);
        internal virtual void AfterSet(object pTarget, float pFactor)
        {
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path : ABSTweenPlugin
    {
        private Vector3[] m_Path;
        private bool m_IsRelative;
        private PathType m_PathType;
        private bool m_OrientToPath;
        private Vector3[] m_Points;
        private float[] m_Lengths;
        private float m_TotalLength;

        public PlugVector3Path(Vector3[] pPath, bool pIsRelative, PathType pPathType)
        {
            m_Path = pPath;
            m_IsRelative = pIsRelative;
            m_PathType = pPathType;
        }

        public PlugVector3Path OrientToPath()
        {
            m_OrientToPath = true;
            return this;
        }

        internal override void Startup(object pCurrent)
        {
            Vector3 origin = (Vector3)pCurrent;
            int count = m_Path == null ? 0 : m_Path.Length;
            if (count == 0)
            {
                m_Points = new Vector3[] { origin };
            }
            else
            {
                m_Points = new Vector3[count];
                for (int i = 0; i < count; i++)
                {
                    m_Points[i] = m_IsRelative ? origin + m_Path[i] : m_Path[i];
                }
            }
            m_Lengths = new float[m_Points.Length];
            m_TotalLength = 0;
            for (int i = 1; i < m_Points.Length; i++)
            {
                m_TotalLength += Vector3.Distance(m_Points[i - 1], m_Points[i]);
                m_Lengths[i] = m_TotalLength;
            }
        }

        internal override object Evaluate(float pFactor)
        {
            int segment;
            float t;
            Find(pFactor, out segment, out t);
            if (segment < 0)
            {
                return m_Points[0];
            }
            Vector3 a = m_Points[segment], b = m_Points[segment + 1];
            return a + (b - a) * t;
        }

        internal override void AfterSet(object pTarget, float pFactor)
        {
            Transform trans = pTarget as Transform;
            if (!m_OrientToPath || trans == null)
            {
                return;
            }
            int segment;
            float t;
            Find(pFactor, out segment, out t);
            if (segment < 0)
            {
                return;
            }
            Vector3 direction = m_Points[segment + 1] - m_Points[segment];
            trans.LookAt(trans.position + direction);
        }

        // The segment (-1 when the path has no length) and the part of it at pFactor of the whole length.
        private void Find(float pFactor, out int pSegment, out float pT)
        {
            pSegment = -1;
            pT = 0;
            if (m_TotalLength <= 0)
            {
                return;
            }
            float distance = Mathf.Clamp01(pFactor) * m_TotalLength;
            for (int i = 1; i < m_Points.Length; i++)
            {
                float length = m_Lengths[i] - m_Lengths[i - 1];
                if (length <= 0)
                {
                    continue;
                }
                pSegment = i - 1;
                pT = (distance - m_Lengths[i - 1]) / length;
                if (distance <= m_Lengths[i])
                {
                    return;
                }
            }
            pT = 1f;
        }
    }
}
