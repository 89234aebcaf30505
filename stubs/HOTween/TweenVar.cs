// Stand-in for Holoville.HOTween.TweenVar: the game's own interpolator (not part of stock HOTween) that
// maps an elapsed time to a value between startVal and endVal; linear for every EaseType.
namespace Holoville.HOTween
{
    public class TweenVar
    {
        public float startVal;
        public float endVal;
        public float duration;
        public EaseType easeType;

        public TweenVar(float pStartVal, float pEndVal, float pDuration)
            : this(pStartVal, pEndVal, pDuration, EaseType.Linear)
        {
        }

        public TweenVar(float pStartVal, float pEndVal, float pDuration, EaseType pEaseType)
        {
            startVal = pStartVal;
            endVal = pEndVal;
            duration = pDuration;
            easeType = pEaseType;
        }

        // pElapsed: time since the start; the value stays at endVal from duration on.
        public float Update(float pElapsed)
        {
            if (duration <= 0 || pElapsed >= duration)
            {
                return endVal;
            }
            if (pElapsed <= 0)
            {
                return startVal;
            }
            return startVal + (endVal - startVal) * (pElapsed / duration);
        }
    }
}
