/*
 * Inspector-editable fade settings: start and end values, duration and ease type.
 */
using System;
using Holoville.HOTween;

[Serializable]
public class FadeOption {
    public float src;
    public float des;
    public float duration;
    public EaseType ease;
}
