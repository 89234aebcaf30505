namespace AnimationOrTween
{
    /// <summary>
    /// What actions will trigger the tween to play.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// No explicit values: members number from 0 in order, so inserting one shifts every later
        /// number.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
