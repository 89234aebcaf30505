// Stand-in for HOTween (Holoville): the HOTween class, which makes tweens (To, From) and, as the behaviour
// of a hidden "HOTween" GameObject made on first use or by Init, plays them every frame by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : MonoBehaviour
    {
        private static HOTween s_Instance;
        private List<Tweener> m_Tweens = new List<Tweener>();

        public static void Init(bool pPermanentInstance, bool pRenameInstanceToCountTweens, bool pAllowOverwriteManager)
        {
            Driver();
            if (pPermanentInstance)
            {
                DontDestroyOnLoad(s_Instance.gameObject);
            }
        }

        public static Tweener To(object pTarget, float pDuration, TweenParms pParms)
        {
            return Add(new Tweener(pTarget, pDuration, pParms, false));
        }

        // From the values in pParms to the target's present ones.
        public static Tweener From(object pTarget, float pDuration, TweenParms pParms)
        {
            return Add(new Tweener(pTarget, pDuration, pParms, true));
        }

        // True when a tween with this id is playing (not paused, complete or killed).
        public static bool IsTweening(string pId)
        {
            if (s_Instance == null)
            {
                return false;
            }
            foreach (Tweener tween in s_Instance.m_Tweens)
            {
                if (tween.id == pId && !tween.m_Destroyed && !tween.m_Paused && !tween.m_Complete)
                {
                    return true;
                }
            }
            return false;
        }

        private static HOTween Driver()
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("HOTween");
                s_Instance = go.AddComponent<HOTween>();
            }
            return s_Instance;
        }

        private static Tweener Add(Tweener pTween)
        {
            Driver().m_Tweens.Add(pTween);
            return pTween;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tweener tween in m_Tweens.ToArray())
            {
                tween.Step(deltaTime);
            }
            m_Tweens.RemoveAll(IsDestroyed);
        }

        private static bool IsDestroyed(Tweener pTween)
        {
            return pTween.m_Destroyed;
        }
    }
}
