// Stand-in for HOTween (Holoville): TweenEvent, the data a TweenCallbackWParms receives, and TweenDelegate.
namespace Holoville.HOTween
{
    public class TweenEvent
    {
        private object[] m_Parms;

        internal TweenEvent(object[] pParms)
        {
            m_Parms = pParms;
        }

        public object[] parms
        {
            get { return m_Parms; }
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent callbackData);
    }
}
