namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reads and updates the game-services events defined for this app.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>Retrieves the metadata about all events defined for this application.</summary>
        /// <param name="source">From where to get the data.</param>
        /// <param name="callback">The callback to invoke when the data is ready.</param>
        void FetchAllEvents(
            DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>Retrieves metadata about a specific event.</summary>
        /// <param name="source">From where to get the data.</param>
        /// <param name="eventId">The id of the event you are requesting the definition for.</param>
        /// <param name="callback">The callback to invoke when the data is ready.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>Increments the number of times the player has completed the specified event.</summary>
        /// <param name="eventId">The event Id.</param>
        /// <param name="stepsToIncrement">Number of steps to increment.</param>
        void IncrementEvent(
            string eventId,
            uint stepsToIncrement);

    }

    /// <summary>
    /// Hidden events are not shown to the player until they are revealed.
    /// </summary>
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
