using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// An abstraction over Play Games Events services that provides simplified
    /// access to the calls. Callbacks by default are run on the Unity Main Thread and
    /// should mirror the signatures that come back from the native
    /// extensions.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches a single event. This will either return cached status data
        /// or data from the Play Games Event sever.
        ///
        /// DataSource.ReadCacheOrNetwork is the preferred method, and should be used
        /// for all production code unless there is a specific reason for
        /// always fetchine live event data.
        /// </summary>
        /// <param name="source">Either a network or cache.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback.</param>
        void FetchEvent(DataSource source, string eventId,
                        Action<ResponseStatus, IEvent> callback);
 
        /// <summary>
        /// Fetches the full list of events for the player, including eventId, name, and the current count. This will either return cached event data
        /// or data from the Play Games Event server.
        ///
        /// DataSource.ReadCacheOrNetwork is the preferred method, and should be used
        /// for all production code unless there is a specific reason for
        /// always fetching live event data.
        /// </summary>
        /// <param name="source">Either a network or cache.</param>
        /// <param name="callback">Called when all events are fetched.  Will return a ResponseStatus value which will either be
        /// ResponseStatus.Success or ResponseStatus.LicenseCheckFailed.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Increments the progress of the event with the given event id. Calls to this method
        /// are added to a queue, which is sent to the server every 30 seconds. Calling increment
        /// results in the change being applied locally right away. This ensures that
        /// the data is available right away.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">The number of steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
