using UnityEngine;

public enum CtrlType
{
    /// <summary>
    /// No explicit values: Bool is 0 through Trigger at 3, in declaration order.
    /// </summary>
    Bool,//显示隐藏
    Int,//图片序列帧
    Float,//序列帧
    Trigger,//帧动画播放
};
