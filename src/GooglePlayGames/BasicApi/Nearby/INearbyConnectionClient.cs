namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Represents a listener that gets called when an advertisting endpoint
    /// is found.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an advertising endpoint is found.
        /// </summary>
        /// <param name="discoveredEndpoint">The discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when previously found endpoint is lost.
        /// </summary>
        /// <param name="lostEndpointId">The id of the lost endpoint.</param>
        void OnEndpointLost(string lostEndpointId);
    }

    /// <summary>
    /// Represents the handler that is called when the connection has
    /// received a message from another endpoint.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message has been received from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">The id of the remote endpoint sending the
        /// message.</param>
        /// <param name="data">The data that was received.</param>
        /// <param name="isReliableMessage">True if and only if the message arrived
        /// reliably.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
            bool isReliableMessage);

        /// <summary>
        /// Called when remote endpoint disconnects.
        /// </summary>
        /// <param name="remoteEndpointId">The id of the remote endpoint that has
        /// disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
