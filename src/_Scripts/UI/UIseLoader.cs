/*
 * Attaches sound effects and event reports to buttons, driven by the BtnSE table.
 * LoadBeforeUILoads must run first; it groups the table rows into one queue per UI class name.
 * Hook then takes a UI and drains that UI's queue, adding to each named child a click handler that
 * plays the row's SEID and sends its TongJiKey through Pay.SendEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UIseLoader
{
    static Dictionary<string, Queue<BtnSE>> btnHooks;

    public static void LoadBeforeUILoads()
    {
        btnHooks = new Dictionary<string, Queue<BtnSE>>(12);
        var table = CsvTable<BtnSE>.GetTable();
        string key = string.Empty;
        foreach (KeyValuePair<int, BtnSE> item in table)
        {
            key = item.Value.UI;
            if (!btnHooks.ContainsKey(key))
            {
                btnHooks.Add(key, new Queue<BtnSE>());
            }
            btnHooks[key].Enqueue(item.Value);
        }
    }

    public static void Hook(UIBase ui)
    {
        string key = ui.GetType().Name;
        if (btnHooks.ContainsKey( key))
        {
            var queue = btnHooks[key];
            Transform uiTrans = UIManager.GetUIObject(key).transform;
            // Entries are dequeued, so a second Hook for the same UI type adds nothing. A child
            // path that is not found is logged and skipped.
            while (queue.Count > 0)
            {
                // temp is declared inside the loop, so each handler captures its own row.
                BtnSE temp;
                var item = queue.Dequeue();
                Transform uiButtonGo = uiTrans.FindChild(item.Path);
                if (uiButtonGo == null)
                {
                    ToolLog.Log(LogUser.All, "加载音效时，找不到按钮路径: " + item.Path);
                    continue;
                }
                temp = item;
                // A UIEventListener on the child takes precedence, and the UIButton onClick is
                // used only when no listener is present.
                UIEventListener listener = uiButtonGo.GetComponent<UIEventListener>();
                if (listener != null)
                {
                    listener.onClick += obj =>
                    {
                        AudioManager.Instance.PlayAudio(temp.SEID);
                        SendTongJi(temp.TongJiKey);
                    };
                    continue;
                }
                UIButton button = uiButtonGo.GetComponent<UIButton>();
                EventDelegate.Add(button.onClick, () =>
                {
                    AudioManager.Instance.PlayAudio(temp.SEID);
                    SendTongJi(temp.TongJiKey);
                });
            }
        }
    }

    /// <summary>
    /// Calls to this method are compiled away unless the UNITY_EDITOR1 symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR1")]
    static void CheckIsButton(BtnSE se, UIButton btn)
    {
        if (btn == null)
        {
            Debug.Log("非按钮上挂载音效,id： " + se.ID + " 路径: " + se.Path);
        }
    }

    public static void SendTongJi(string key)
    {
        if (! string.IsNullOrEmpty( key))
        {
            Pay.SendEvent(key);
        }
    }
}
