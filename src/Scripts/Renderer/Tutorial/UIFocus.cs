/*
 * Switches the buttons and listener colliders of whole UIs on or off by UI name. The single shared
 * UIFocus records a UIFocusNode for a UI the first time On is called with it, holding its
 * UIButtons and the colliders of its UIEventListeners, and later calls reuse that snapshot. Remove
 * detaches entries from a node, so On no longer touches them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFocusNode{
    public UIButton[] btns;
    public Collider[] cols;

    public void On(bool value) {
        for (int i = 0; i < btns.Length; i++) {
            if (btns[i] != null){
                btns[i].isEnabled = value;
            }
        }

        for (int i = 0; i < cols.Length; i++) {
            if (cols[i] == null) continue;
            cols[i].enabled = value;
        }
    }
    /// <summary>
    /// Removed entries are set to null rather than deleted, and On skips nulls.
    /// </summary>
    public void Remove(UIButton btn) {
        for (int i = 0; i < btns.Length; i++) {
            if (btns[i] == btn ) {
                btns[i] = null;
            }
        }
    }
    /// <summary>
    /// Matches by object name, so every collider whose name equals the listener's is dropped.
    /// </summary>
    public void Remove(UIEventListener listener) {
        for (int i = 0; i < cols.Length; i++) {
            if (cols[i] != null && cols[i].name == listener.name) {
                cols[i] = null;
            }
        }
    }
}

public class UIFocus{

    public static UIFocus instance {
        get {
            return m_instance;
        }
    }
    private static UIFocus m_instance = new UIFocus();
    private UIFocus() { dic = new Dictionary<string, UIFocusNode>(); }

    private Dictionary<string, UIFocusNode> dic;

    /// <summary>
    /// The snapshot includes inactive children; objects added later are not picked up. UIs with the
    /// same name share one entry.
    /// </summary>
    private void Record(UIBase ui) {
        UIFocusNode node = new UIFocusNode();
        node.btns = ui.GetComponentsInChildren<UIButton>(true);
        UIEventListener[] listeners = ui.GetComponentsInChildren<UIEventListener>(true);
        node.cols = new Collider[listeners.Length];
        for (int i = 0; i < listeners.Length; i++) {
            node.cols[i] = listeners[i].collider;
        }
        dic.Add(ui.name, node);
    }

    public void On(UIBase ui,bool value) {
        if (!dic.ContainsKey(ui.name)) {
            Record(ui);
        }
        UIFocusNode node = dic[ui.name];
        node.On(value);
    }
    /// <summary>
    /// Does nothing for a UI that On has not yet recorded.
    /// </summary>
    public void Remove(UIBase ui, UIButton btn) {
        if (!dic.ContainsKey(ui.name))
            return;
        UIFocusNode node = dic[ui.name];
        node.Remove(btn);
    }
}
