namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Specifies the visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is hidden if the event has not been updated yet
        /// and the player chooses to hide the information.
        /// </summary>
        Hidden = 1,
        /// <summary>
        /// The event is revealed when the player is eligible to
        /// receive the information.
        /// </summary>
        Revealed = 2
    }
}
