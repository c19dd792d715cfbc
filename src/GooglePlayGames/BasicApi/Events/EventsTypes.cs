/*
 * Declares event visibility and a client that fetches events, all of them or one by ID, through
 * callbacks and increments an event by a step count.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events {
    public enum EventVisibility {
        Hidden = 1,
        Revealed = 2
    }

    public interface IEventsClient {
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
