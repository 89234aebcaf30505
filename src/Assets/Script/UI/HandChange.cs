/*
 * Swaps the on-screen controls between hands. SetOperate puts the active item on one anchor and
 * speedGroup on the other, according to the static mode, then asks voiceGirl to lay itself out
 * again.
 */
using UnityEngine;

public class HandChange : MonoBehaviour {
    public UIItem[] items;
    UIItem activeItem;
    public Transform speedGroup;
    public GirlVoicePop voiceGirl;
    public Transform anchorL, anchorR;
    OperateMode curMode;
    bool isFirst = true;

    public static OperateMode mode {
        get; set;
    }

    public void UpdateOperateMode() {
        // The first call always applies the mode; later calls apply it only when it differs from
        // the mode last applied.
        if (isFirst) {
            isFirst = false;
            SetOperate(mode);
        } else if (mode != curMode) {
            SetOperate(mode);
        }
    }

    void SetOperate(OperateMode mode) {
        curMode = mode;
        if (activeItem == null) {
            // activeItem is set only here, always to the last element of items.
            activeItem = items[items.Length - 1];
        }
        switch (mode) {
            case OperateMode.LeftHand:
                activeItem.transform.position = anchorL.position;
                speedGroup.position = anchorR.position;
                break;
            case OperateMode.RightHand:
                activeItem.transform.position = anchorR.position;
                speedGroup.position = anchorL.position;
                break;
        }
        voiceGirl.SetLayout(this);
    }

    public void Reset() {
        for (int i = 0; i < items.Length; i++) {
            items[i].Reset();
        }
    }
}
