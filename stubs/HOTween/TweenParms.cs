// Stand-in for HOTween (Holoville): TweenParms, the chained settings of a tween (properties, ease, delay,
// loops, auto-kill, complete callback).
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal class PropData
        {
            public string name;
            public object value;
            public bool isRelative;
        }

        internal List<PropData> props = new List<PropData>();
        internal EaseType ease = EaseType.Linear;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;

        public TweenParms Prop(string pPropName, object pEndVal)
        {
            return Prop(pPropName, pEndVal, false);
        }

        public TweenParms Prop(string pPropName, ABSTweenPlugin pPlugin)
        {
            return Prop(pPropName, (object)pPlugin, false);
        }

        public TweenParms Prop(string pPropName, object pEndVal, bool pIsRelative)
        {
            PropData data = new PropData();
            data.name = pPropName;
            data.value = pEndVal;
            data.isRelative = pIsRelative;
            props.Add(data);
            return this;
        }

        // Like Prop, dropping the properties set before.
        public TweenParms NewProp(string pPropName, object pEndVal, bool pIsRelative)
        {
            props.Clear();
            return Prop(pPropName, pEndVal, pIsRelative);
        }

        public TweenParms Ease(EaseType pEaseType)
        {
            ease = pEaseType;
            return this;
        }

        public TweenParms Delay(float pDelay)
        {
            delay = pDelay;
            return this;
        }

        // -1: forever.
        public TweenParms Loops(int pLoops)
        {
            return Loops(pLoops, LoopType.Restart);
        }

        public TweenParms Loops(int pLoops, LoopType pLoopType)
        {
            loops = pLoops;
            loopType = pLoopType;
            return this;
        }

        public TweenParms AutoKill(bool pActive)
        {
            autoKill = pActive;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback pFunction)
        {
            onComplete = pFunction;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms pFunction, params object[] pFuncParms)
        {
            onCompleteWParms = pFunction;
            onCompleteParms = pFuncParms;
            return this;
        }
    }
}
