using UnityEngine;

public enum VoicePopState
{
    /// <summary>
    /// No explicit values: HeadIn 0 to MsgIn 2 in declaration order, with None last at 3.
    /// </summary>
    HeadIn,//头像弹入
    HornPop,//喇叭声音弹出
    MsgIn,//说话内容框弹入
    None,
}
