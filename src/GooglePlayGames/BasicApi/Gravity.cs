namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Placement values for popups shown on screen.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Values match Android Gravity constants, so TOP | CENTER_HORIZONTAL gives 49.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
