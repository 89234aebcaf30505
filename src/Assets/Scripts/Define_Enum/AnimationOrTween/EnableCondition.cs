namespace AnimationOrTween
{
    /// <summary>
    /// Condition that will cause the animation to be enabled
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// DoNothing is 0, the default of an unset field.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
