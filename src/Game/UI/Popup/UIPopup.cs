/*
 * Base behaviour shared by popups. OnLoad routes the close button's click to Close. Close removes
 * the window highlight, raises closed, and plays sound 202. Congratulations loads effect row 2001
 * and creates its object at once. PauseInGame forwards to UIGame only while that screen is
 * showing.
 */
using System;
using UnityEngine;

public class UIPopup : UIBase {

    public UIButton closeBtn;

    public override void OnLoad()
    {
        base.OnLoad();

        EventDelegate.Add(closeBtn.onClick, () =>
            {
                Close();
            });
    }
    
    protected void Close()
    {
        //窗口高亮取消
        UIGlobal.PopOut();

        if (closed != null)
        {
            closed();
        }

        AudioManager.Instance.PlayAudio(202);
    }

    /// <summary>
    /// This is a plain field, so assigning it replaces any earlier handler.
    /// </summary>
    public Action closed;
    protected static void Congratulations()
    {
        int effeID = 2001;
        string assetPath = CsvTable<Effect>.GetRow(effeID).AssetPath;

        //预加载资源并实例化
        AssetManager.LoadRightNow(assetPath).CreateGameObject();

        ToolLog.Log(LogUser.MIVIVEX, "显示粒子效果");
    }

    protected virtual void PauseInGame(bool value)
    {
        // When the game screen is not showing, the call does nothing.
        UIGame ui = UIManager.GetUI<UIGame>();
        if (ui.InShowing())
        {
            ui.Pause(value);
        }
    }

}
