/*
 * Shows a single reward inside one BagContent. Enabling the popup plays the congratulation effect
 * and pauses the game, and disabling it resumes the game. Both Set overloads resolve the image row
 * and its atlas through UIBagPopup.GetAltas, fill the content, then recentre it. A TV-remote close
 * goes through CloseWindow, which reports true to result once before closing.
 */
using UnityEngine;
using System;

public class UISinglePopup : UIPopup {

    public BagContent content;

    Vector3 contentSrcPos;
    Transform contentTrans;

    /// <summary>
    /// Raised with true on a TV-remote close and then cleared. The click handler added in the base
    /// OnLoad calls Close directly and skips this.
    /// </summary>
    public Action<bool> result;

    void OnEnable()
    {
        Congratulations();


        PauseInGame(true);
    }

    void OnDisable()
    {
        PauseInGame(false);
    }

    public override void OnLoad()
    {
        base.OnLoad();
        isWindow = true;



    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(closeBtn.transform, CloseWindow);
    }

    void CloseWindow()
    {

        if (result != null)
        {
            result(true);
            // Clearing it means a later close does not report again to the same handler.
            result  = null;
        }

        Close();
    }

    public override void OnHide()
    {
        base.OnHide();
    }


    public void Set(PropType type, string name, int imgID, int count)
    {
        Img img = CsvTable<Img>.GetRow(imgID);
        UIAtlas altas = UIBagPopup.GetAltas(img.Altas);
        content.Set(type, altas, img, name, count);

        ToCenter();
    }

    public void Set(PropType type, string name, int imgID, string countStr)
    {
        Img img = CsvTable<Img>.GetRow(imgID);
        UIAtlas altas = UIBagPopup.GetAltas(img.Altas);
        content.Set(type, altas, img, name, countStr);

        ToCenter();
    }

    void ToCenter()
    {
        // The first call caches the image transform and its original position. Every later call
        // offsets from that original, so repeated Set calls do not add up.
        if (contentTrans == null)
        {
            contentTrans = content.img.transform;
            contentSrcPos = contentTrans.localPosition;
        }

        //让整体图是居中的
        float x = -(content.img.width / 2) + (content.description.width / 2);
        contentTrans.localPosition = contentSrcPos - Vector3.right * x;
    }


}
