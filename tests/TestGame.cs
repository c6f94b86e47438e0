/*
 * Builds one game for tests through ExampleHost, letting a test rebind services between composing
 * and setting up. It offers short reads of the entity model: hands, health, sun, decks and lanes.
 * Plays are run so their outcome is returned directly, and Dump turns object graphs into text by
 * reflection so two states can be compared as strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using BravoNor.Core.Services;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Dtos;
using BravoNor.Example;
using strange.extensions.injector.api;

namespace BravoNor.Tests
{
    /// <summary>
    /// One game composed and set up as the example host does it (ExampleHost), arranged between the two.
    /// </summary>
    public class TestGame
    {
        public readonly IInjector Injector;
        /// <summary>
        /// Player entity ids taken from the setup result, in the order its PlayerIds list gives
        /// them.
        /// </summary>
        public readonly int Zombies, Plants;

        public TestGame(ulong seed, Action<IInjector> arrange)
        {
            Injector = ExampleHost.ComposeGame(seed);
            // arrange runs after composition but before SetUpGame, so bindings it replaces (as
            // UseData does) are the ones setup reads.
            arrange(Injector);
            GameInitializationData players = ExampleHost.SetUpGame(Injector);
            Zombies = players.PlayerIds[0].EntityId;
            Plants = players.PlayerIds[1].EntityId;
        }

        /// <summary>The game's node, deck and hero data become the given data.</summary>
        public static void UseData(IInjector injector, ExampleData data)
        {
            // One ExampleData object serves all three data services, so it must implement each of
            // them.
            injector.binder.Bind<NodeDataService>().ToValue(data);
            injector.binder.Bind<DeckDataService>().ToValue(data);
            injector.binder.Bind<HeroDataService>().ToValue(data);
        }

        public T Get<T>() => Injector.binder.GetInstance<T>();
        /// <summary>
        /// Every read resolves EntityModel again through the injector rather than holding it.
        /// </summary>
        public EntityModel Model => Get<EntityModel>();
        public IEnumerable<T> Records<T>() => Get<History>().Records.OfType<T>();
        public static List<int> Hand(EntityModel model, int playerId) => PlayerUtils.GetHandFromPlayer(model.GetEntityById(playerId), model).CardIds;
        public List<int> Hand(int playerId) => Hand(Model, playerId);
        /// <summary>
        /// Returns the entity id of the first hand card with that guid; First throws
        /// InvalidOperationException when no card in hand matches.
        /// </summary>
        public int InHand(int playerId, int guid) => Hand(playerId).First(card => Guid(card) == guid);
        public int Guid(int entityId) => Card.GetGuid(Model.GetEntityById(entityId));
        public int Health(int entityId) => Model.GetEntityById(entityId).GetComponent<Health>().CalculateHealth();
        public int Sun(int playerId) => Get<SunCountCalculator>().GetAvailableSun(Model.GetEntityById(playerId).GetComponent<SunCounter>());
        public List<CardPoolEntry> Deck(int playerId) =>
            PlayerUtils.GetDeckEntityFromPlayer(Model.GetEntityById(playerId), Model).GetComponent<OrderedCardPool>().Entries;
        public List<Entity> Lanes() => Get<PlayableLocationEntityFinder>().FindLaneEntitiesInCombatOrder();
        /// <summary>
        /// Single throws when no lane, or more than one lane, has the given combat order.
        /// </summary>
        public int LaneId(int combatOrder) => Lanes().Single(lane => LaneUtils.GetCombatOrderIndex(lane) == combatOrder).Id;
        public Lane Lane(int combatOrder) => Model.GetEntityById(LaneId(combatOrder)).GetComponent<Lane>();

        public ServiceFailure? Process(PlayType type, int playerId, int cardId = -1, params int[] targets)
        {
            // cardId defaults to -1 for plays with no card, and targets are appended in the order
            // given.
            var play = new Play { Type = type, PlayerId = playerId, CardId = cardId };
            play.Targets.AddRange(targets);
            return Process(play);
        }

        /// <summary>Sends the play to the service ServiceFactory gives for its type.</summary>
        public ServiceFailure? Process(Play play) => Process(Get<ServiceFactory>().GetService(play.Type), play);

        /// <summary>
        /// The service's answer before Process returns: None when it succeeds, else the failure; null without an answer.
        /// </summary>
        public static ServiceFailure? Process(Service service, Play play)
        {
            // Stays null when the service answers neither way during Process.
            ServiceFailure? result = null;
            // The subscription is made before Process, so an answer given inside Process is
            // caught.
            new ServiceSubscription().Subscribe(service, () => result = ServiceFailure.None, failure => result = failure);
            service.Process(play);
            return result;
        }

        /// <summary>
        /// The data of the given object graphs as text: every field's value, reached through fields and
        /// collections, except the pools and the injector.
        /// </summary>
        public static string Dump(params object[] parts)
        {
            var text = new StringBuilder();
            // Reference equality keeps objects with overridden Equals apart and ends cycles. The
            // set is shared by all parts, so an object already dumped in an earlier part prints as
            // "^;".
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (object part in parts)
            {
                Dump(part, text, seen);
            }
            return text.ToString();
        }

        private static void Dump(object value, StringBuilder text, HashSet<object> seen)
        {
            // Appending a null object adds nothing, so null prints as a bare ";".
            if (value == null || value.GetType().IsPrimitive || value.GetType().IsEnum || value is string)
            {
                text.Append(value).Append(';');
                return;
            }
            // Excluded types and objects already dumped print as "^;" and are not walked again.
            if (value is InstanceManager || value is IInjector || value is Delegate || value is Type || !seen.Add(value))
            {
                text.Append("^;");
                return;
            }
            text.Append(value.GetType().Name).Append('{');
            // A collection prints only its items; the loop condition below skips its fields.
            if (value is IEnumerable items)
            {
                foreach (object item in items)
                {
                    Dump(item, text, seen);
                }
            }
            // Walks from the runtime type up through its base types with DeclaredOnly, so each
            // field, private base fields included, prints once, the derived type's fields first.
            for (Type type = value.GetType(); !(value is IEnumerable) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    text.Append(field.Name).Append('=');
                    Dump(field.GetValue(value), text, seen);
                }
            }
            text.Append('}');
        }
    }
}
