namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines the DataSource to use when retrieving data (such as metadata
    /// or achievement, leaderboard or quest info).
    ///
    /// ReadCacheOrNetwork means that the wrapper should check the local
    /// cache first, and fetch from server if needed.  This is the recommended
    /// method.
    ///
    /// ReadNetworkOnly means that the wrapper should fetch from the network,
    /// which wastes bandwidth and battery, but the cached entry can
    /// be out of date.  This is not likely to be needed by a game.
    ///
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Check the local cache first
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Fetch from the server, do not use a cached copy
        /// </summary>
        ReadNetworkOnly
    }
}
