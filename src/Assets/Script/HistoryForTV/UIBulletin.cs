/*
 * A window that shows title and content labels in a clipped panel and restores the panel's loaded
 * scroll position each time it is enabled. InfoPopControl fills the labels, while Replace fills
 * them straight from XML.
 */
using System.Xml;
using UnityEngine;

public class UIBulletin : UIPopup
{
    public UILabel titleLabel;
    public UILabel contentLabel;
    public UIPanel panel;

    private Vector3 srcPos;

    public override void OnLoad()
    {
        base.OnLoad();
        // This position is captured once and reused by every OnEnable reset.
        srcPos = panel.transform.localPosition;
        isWindow = true;
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    void OnEnable()
    {
        panel.clipOffset = Vector2.zero;
        panel.transform.localPosition = srcPos;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        // Adds the close button to the TV controller with Close as its click handler.
        TVController.AddOneButton(closeBtn.transform, new TVController.click(Close), -1);
    }

    public void Replace(XmlNode root)
    {
        titleLabel.text = XMLManager.GetStr(root, "title", string.Empty);

        int fontSize = XMLManager.GetInt(root, "fontSize", 30);
        contentLabel.fontSize = fontSize;
        contentLabel.text = XMLManager.GetStr(root, "content", string.Empty);
    }

    public int ContentFontSize
    {
        set
        {
            // Zero or negative sizes fall back to 25: 0 becomes 25, while 30 is used as is.
            if (value <= 0)
            {
                value = 25;
            }
            contentLabel.fontSize = value;
        }
    }

    public void FixCollider()
    {
        contentLabel.ResizeCollider();
    }
}
