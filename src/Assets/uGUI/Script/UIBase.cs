/*
 * Base for UI panels that shows and hides by toggling the GameObject's active state, calling
 * OnShow before activation and OnHide after deactivation. On first show, it re-runs child anchors
 * once and hooks the panel into UIseLoader. Windows also keep their name in Main.Instance.uiLst
 * while open.
 */
using System;
using UnityEngine;

public class UIBase : MonoBehaviour
{
    private bool m_HasOnLoad = false;
    protected bool isWindow = false;
    private bool isHooked = false;
    private bool isAnchored = false;

    public bool InShowing()
    {
        return gameObject.activeSelf;
    }

    public void Show()
    {
        if (gameObject.activeSelf)
        {
            return;
        }

        // OnShow runs while the object is still inactive.
        OnShow();

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }

        gameObject.SetActive(false);

        OnHide();
    }

    public virtual void OnShow()
    {
        if(!isAnchored)
        {
            isAnchored = true;
            // Passing true includes inactive children, which matters because the panel itself is
            // not yet active here.
            UIAnchor[] anchors = this.gameObject.GetComponentsInChildren< UIAnchor >(true);
            for(int i=0; i<anchors.Length; i++)
            {
                if(anchors[i] != null)
                {
                    anchors[i].runOnlyOnce = true;
                    anchors[i].Awake ();
                    anchors[i].Start();
                }
            }
        }

        if(!isHooked)
        {
            // Compares the runtime type name, so for a UILoading type isHooked stays false and the
            // check repeats on every show.
            if (this.GetType().Name != "UILoading")
            {
                isHooked = true;
                UIseLoader.Hook(this);
            }
        }

        if(this.isWindow && Main.Instance != null)
        {
            // Skips names already listed, so each window name appears in uiLst at most once.
            bool use = true;

            if(Main.Instance.uiLst.Count > 0)
            {
                for(int k=0; k<Main.Instance.uiLst.Count; k++)
                {
                    if(Main.Instance.uiLst[k].Equals(this.name))
                    {
                        use = false;
                        break;
                    }
                }
            }

            if(use)
            {
                Main.Instance.uiLst.Add (this.name);
            }
        }
    }
    
    public virtual void GetButtonTrans()
    {

    }

    public void TryDoOnLoad()
    {
    }

    public virtual void OnHide()
    {
        if(this.isWindow)
        {
            for(int i=0; i<Main.Instance.uiLst.Count; i++)
            {
                if(Main.Instance.uiLst[i].Equals(this.name))
                {
                    Main.Instance.uiLst.RemoveAt( i );
                    break;
                }
            }

            // Example: with A and B listed, hiding B leaves one entry, and hiding A then empties
            // the list and calls BackToOldState.
            if(Main.Instance.uiLst.Count == 0)
            {
                TVController.BackToOldState();
            }
        }
    }

    public virtual void OnLoad()
    {
    }
}
