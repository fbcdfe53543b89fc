/*
 * Builds the game's fixed set of competitions at construction, looking up each event's hills by
 * name through the hill service, and keeps them in a dictionary keyed by GameEvent. All lookups,
 * the full list and the unlocked filter read from that one dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

namespace Vallatec.Skijumper2.Assets.Scripts.GameEvents
{
    /// <summary>
    /// The competitions of the game, registered when the service is made, from the hill
    /// service's own Hill objects.
    /// </summary>
    public class GameEventService : IGameEventService
    {
        private readonly Dictionary<GameEvent, IGameEventResults> events = new Dictionary<GameEvent, IGameEventResults>();

        public GameEventService(IHillService hillService, IPointsService pointsService)
        {
            // One empty points array is shared by the events that add up raw hill totals, because
            // GameEventResults sums raw results when IndividualPoints is empty.
            int[] total = new int[0];
            // Several events reuse the same hill names, such as Oberstdorf or Ruka; each event
            // gets whatever the hill service returns for each name.
            RegisterEvent(new GameEventResults(GameEvent.WorldCup, "World Cup", string.Empty,
                Hills(hillService, "Ruka", "Oberstdorf", "PyeongChang K125", "Planica"), GameEventResults.CupPoints, pointsService));
            RegisterEvent(new GameEventResults(GameEvent.FourHills, "Four Hills Tournament", GPGSIds.leaderboard_four_hills,
                Hills(hillService, "Oberstdorf", "Garmisch-Partenkirchen", "Innsbruck", "Bischofshofen"), total, pointsService));
            RegisterEvent(new GameEventResults(GameEvent.PyoengChang, "PyeongChang", string.Empty,
                Hills(hillService, "PyeongChang K98", "PyeongChang K125"), total, pointsService));
            RegisterEvent(new GameEventResults(GameEvent.ContinentalCup, "Continental Cup", string.Empty,
                Hills(hillService, "PyeongChang K98", "Oberstdorf", "Innsbruck"), GameEventResults.CupPoints, pointsService));
            RegisterEvent(new GameEventResults(GameEvent.NordicCup, "Nordic Cup", string.Empty,
                Hills(hillService, "Paimio", "Ruka"), total, pointsService));
        }

        private static List<Hill> Hills(IHillService hillService, params string[] names)
        {
            // Names keep their order, and that order becomes the event's hill order; each lookup
            // result is stored exactly as returned.
            return names.Select(n => hillService.GetHill(n)).ToList();
        }

        public void RegisterEvent(IGameEventResults eventresults)
        {
            // Assigning through the indexer means that registering the same GameEvent again
            // replaces the earlier entry instead of throwing.
            events[eventresults.GameEvent] = eventresults;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an event that is not registered (None).
        /// </summary>
        public IGameEventResults GetEventResults(GameEvent gameEvent)
        {
            return events[gameEvent];
        }

        public List<IGameEventResults> UnlockedEvents()
        {
            // An event is listed only when all of its hills are unlocked and the current time lies
            // between its start and end dates.
            return events.Values.Where(e => e.Unlocked && e.UnlockedBetweenDates).ToList();
        }

        public List<IGameEventResults> GetEvents()
        {
            // Copies the values into a new list, so callers can change the list without touching
            // the registry.
            return events.Values.ToList();
        }

        public IGameEventResults GetEvent(GameEvent gameEvent)
        {
            // Same lookup as GetEventResults, including the exception for an unregistered event.
            return GetEventResults(gameEvent);
        }
    }
}
