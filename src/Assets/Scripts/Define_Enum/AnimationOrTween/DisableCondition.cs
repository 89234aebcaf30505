namespace AnimationOrTween
{
    /// <summary>
    /// Condition that will cause the active game object to be disabled.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Values mirror Direction: -1 after reverse, 1 after forward, 0 for never.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

}
