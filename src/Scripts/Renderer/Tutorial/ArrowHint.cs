/*
 * Places a tutorial arrow sprite next to a target widget found by path under a UI root. The arrow
 * is offset by half its width on the side given by the step's direction, plus the step's own
 * offset. The target's position is built by summing local positions up to the root, and the
 * matching ArrowKind supplies the arrow's rotation. The found widget is kept in widget so the
 * tutorial can inspect it after Set.
 */
using System;
using UnityEngine;
using Holoville.HOTween.Core;

[Serializable]
public class ArrowKind {
    public ArrowDirection dir;
    public Vector3 euler = Vector3.zero;
}

public class ArrowHint : MonoBehaviour {

    public UISprite arrow;
    GameObject arrowObj;
    Transform arrowTrans;
    Vector2 arrowOffset;
    int arrowWidth;
    float x;
    float y;
    [HideInInspector] 
    public UIWidget widget;
    public ArrowKind[] kinds;
    public ArrowDirection curDir = ArrowDirection.Right;

    void Awake() {
        arrowObj = arrow.gameObject;
        arrowTrans = arrowObj.transform;
        arrowWidth = arrow.width;
    }

    /// <summary>
    /// Adds the localPosition of the transform and of every ancestor, without applying parent scale
    /// or rotation.
    /// </summary>
    Vector3 GetPxPos(Transform t) {
        Vector3 pos = Vector3.zero;
        while (true) {
            pos += t.localPosition;
            Transform parent = t.parent;
            if (parent == null)
                break;
            t = parent;
        }
        return pos;
    }
    public void Set(Transform ui, ActUI data) {

        Transform child = ui.FindChild(data.path);
        // A missing child leaves widget and the arrow where the previous call put them.
        if (child == null)
            return;
        widget = child.GetComponent<UIWidget>();
        // Go Find the Real Pixel Position
        Vector3 pos = GetPxPos(widget.transform) + widget.localCenter;
        x = pos.x;
        y = pos.y;

        // Init the offset value
        arrowOffset = Vector2.zero;

        ArrowDirection dir = (ArrowDirection)data.arrowDir;
        switch (dir) {
            case ArrowDirection.Left:
                // Integer halving: a 45-pixel arrow is offset by 22 pixels.
                arrowOffset.x = arrowWidth / 2;
                break;
            case ArrowDirection.Right:
                arrowOffset.x = -(arrowWidth / 2);
                break;
            case ArrowDirection.Top:
                arrowOffset.y = -(arrowWidth / 2);
                break;
            case ArrowDirection.Bottom:
                arrowOffset.y = arrowWidth / 2;
                break;
        }
        x += data.offset.x;
        y += data.offset.y;

        SetArrow(dir);
        // The cast to Vector2 drops z, so the arrow ends at z = 0.
        Vector2 final = (Vector2)new Vector3(x, y);
        arrowTrans.localPosition = final + arrowOffset;
    }

    void SetArrow(ArrowDirection dir) {
        // Rotation changes only when the direction changes; since curDir starts at Right, a first
        // Right request keeps the arrow's current rotation. If several kinds share a direction,
        // the last one wins.
        if (curDir != dir) {
            curDir = dir;
            for (int i = 0; i < kinds.Length; i++) {
                if (kinds[i].dir == dir) {
                    arrowTrans.eulerAngles = kinds[i].euler;
                }
            }
        }
    }

    public bool isVisible {
        set {
            arrowObj.SetActive(value);
            // Hiding also kills the shared arrow tween, if one exists.
            if(!value && UITipDefine.Arrow_Tweener != null){
                UITipDefine.Arrow_Tweener.Kill();
            }
        }
    }
}
