/*
 * Runs one local game from the command line and prints every play and the result. Main composes
 * and sets up the game, wraps the injector's services in a Table, and binds TablePlays so the core
 * AI's plays also go through Table.Submit. PlayToTheEnd then asks, for each decision, which player
 * the top effect waits on and lets that player's Side act. RandomSide picks among the valid plays
 * with its own seeded generator, and AiSide runs the behaviour runner. Each play from either side
 * goes to the service ServiceFactory gives for its type and is logged with its outcome, and the
 * exit code is 0 only when the game names a winner.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Services;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using strange.extensions.injector.api;

namespace BravoNor.Example
{
    /// <summary>
    /// The host's part of one local game: the data services, the card data, the composition, the
    /// set-up and start, then plays until one side wins: the plants choose with a seeded random
    /// generator among their valid plays, the zombies are the core's AI.
    /// Usage: BravoNor.Example [seed]
    /// </summary>
    public static class Program
    {
        private const ulong DefaultSeed = 1234;
        /// <summary>
        /// This counts calls of Side.Act, not plays, since one AI decision may submit several
        /// plays.
        /// </summary>
        private const int MaxDecisions = 2000;

        public static int Main(string[] args)
        {
            // A non-numeric or negative argument makes ulong.Parse throw. The one seed goes both
            // to the composition and, below, to the plants' own generator.
            ulong seed = args.Length > 0 ? ulong.Parse(args[0]) : DefaultSeed;
            IInjector injector = ExampleHost.ComposeGame(seed);

            // A null result means set-up failed, and the process exits with 1 before any play is
            // made.
            GameInitializationData players = ExampleHost.SetUpGame(injector);
            if (players == null)
            {
                Console.WriteLine("Set-up failed.");
                return 1;
            }
            // PlayerIds holds the opponent first: the zombies player was set up as the opponent.
            int zombiesId = players.PlayerIds[0].EntityId;
            int plantsId = players.PlayerIds[1].EntityId;

            // Table reads its services from this same injector, so its plays act on the game just
            // set up.
            var table = new Table(injector);
            // This is a generator of its own for the plants' choices, a new instance separate from
            // any the composition made.
            var choices = new MtRandom(seed);
            // This is bound before either side acts, so every play the AI makes is submitted and
            // printed through the same Table as the plants' plays.
            TablePlays.Bind(injector, new TablePlays(table));
            // The sides are keyed by player entity id, and an acting player other than these two
            // makes the lookup in PlayToTheEnd throw KeyNotFoundException.
            var sides = new Dictionary<int, Side>
            {
                { plantsId, new RandomSide(table, choices) },
                { zombiesId, new AiSide(injector.binder.GetInstance<PlayerBehaviorRunner>()) },
            };

            // The start play is printed like any other, but its result is not checked.
            table.Submit(new Play { Type = PlayType.StartGame });
            PlayToTheEnd(table, sides);
            // The state is read after the loop, so it also reflects a game left unfinished when a
            // concede at the cap was refused.
            GameStateData state = injector.binder.GetInstance<GameStateDataFactory>().CreateGameStateData();
            table.PrintResult(state);
            return state.GetWinningPlayerGuid() != null ? 0 : 1;
        }

        /// <summary>
        /// Each pass reads the top effect again through FindActingPlayer, so the same player may
        /// act several times in a row. A Side that changes nothing is simply asked again, and each
        /// such pass counts toward MaxDecisions.
        /// </summary>
        private static void PlayToTheEnd(Table table, Dictionary<int, Side> sides)
        {
            for (int decisions = 0; !table.State.IsGameOver(); decisions++)
            {
                int playerId = table.FindActingPlayer();
                // Passes 0 to 1999 are ordinary, and from pass 2000 on each pass concedes for the
                // acting player. An accepted concede loops back to the game-over check, and a
                // refused one leaves the game unfinished.
                if (decisions >= MaxDecisions)
                {
                    // A game that will not end is conceded by the player to act.
                    if (!table.Submit(new Play { Type = PlayType.Concede, PlayerId = playerId }))
                    {
                        return;
                    }
                    continue;
                }
                sides[playerId].Act(playerId);
            }
        }
    }

    /// <summary>
    /// The decisions of one side while it has to act.
    /// </summary>
    public interface Side
    {
        /// <summary>
        /// Nothing is returned: a side makes its plays by submitting them, and PlayToTheEnd sees
        /// them only through the game state.
        /// </summary>
        void Act(int playerId);
    }

    /// <summary>
    /// The core's AI: the behaviour runner turns the waiting decision into actions and runs them.
    /// </summary>
    public class AiSide : Side
    {
        private readonly PlayerBehaviorRunner Runner;

        public AiSide(PlayerBehaviorRunner runner)
        {
            Runner = runner;
        }

        /// <summary>
        /// StartPlay hands the runner the decision for playerId. UpdatePlay is then called back to
        /// back, with no pause, until it returns true.
        /// </summary>
        public void Act(int playerId)
        {
            Runner.StartPlay(playerId);
            while (!Runner.UpdatePlay())
            {
            }
        }
    }

    /// <summary>
    /// The services the AI's actions send their plays to: each play goes through the Table, so it
    /// is printed like the other side's.
    /// </summary>
    public class TablePlays : BaseService, PlayCardService, EndTurnService, SelectTargetService, MulliganService,
        EndMulliganService, PlaySuperblockCardService, EndSuperblockService
    {
        private readonly Table Table;

        public TablePlays(Table table)
        {
            Table = table;
        }

        /// <summary>
        /// The plays the AI's actions make go to the given services.
        /// </summary>
        public static void Bind<T>(IInjector injector, T plays) where T : PlayCardService, EndTurnService, SelectTargetService,
            MulliganService, EndMulliganService, PlaySuperblockCardService, EndSuperblockService
        {
            // All seven interfaces are bound to the same object, so whichever one an AI action
            // asks for, its play lands in this one Process.
            injector.binder.Bind<PlayCardService>().ToValue(plays);
            injector.binder.Bind<EndTurnService>().ToValue(plays);
            injector.binder.Bind<SelectTargetService>().ToValue(plays);
            injector.binder.Bind<MulliganService>().ToValue(plays);
            injector.binder.Bind<EndMulliganService>().ToValue(plays);
            injector.binder.Bind<PlaySuperblockCardService>().ToValue(plays);
            injector.binder.Bind<EndSuperblockService>().ToValue(plays);
        }

        /// <summary>
        /// Table.Submit gives only a bool, so every refusal is reported as UnknownFailure, whatever
        /// failure the underlying service reported.
        /// </summary>
        public override void Process(Play play)
        {
            if (Submit(play))
            {
                DispatchSuccessDelegate();
            }
            else
            {
                DispatchFailureDelegate(ServiceFailure.UnknownFailure);
            }
        }

        /// <summary>
        /// Overriding this changes where plays go, while Process still turns the bool into the
        /// success or failure delegate.
        /// </summary>
        protected virtual bool Submit(Play play)
        {
            return Table.Submit(play);
        }
    }

    /// <summary>
    /// Picks, with the seeded generator, one of the valid plays or the way out of the phase.
    /// </summary>
    public class RandomSide : Side
    {
        private readonly Table Table;
        private readonly MtRandom Rng;

        public RandomSide(Table table, MtRandom rng)
        {
            Table = table;
            Rng = rng;
        }

        public void Act(int playerId)
        {
            // This is the same top effect FindActingPlayer read for this decision. The tests run
            // mulligan first, and any other effect throws.
            Effect top = Table.Effects.Peek();
            if (top is MulliganPhaseBlockingEffect)
            {
                MulliganOrKeepHand(playerId);
            }
            else if (GameStateUtils.IsEffectPlayCardPhase(top))
            {
                PlayCardOrEndTurn(playerId);
            }
            else if (top is ChooseTargetBlockingEffect)
            {
                SelectTarget(playerId, (ChooseTargetBlockingEffect)top);
            }
            else if (top is SuperblockPhaseBlockingEffect)
            {
                PlayOrKeepSuperblockCard(playerId);
            }
            else
            {
                throw new InvalidOperationException("No decision for " + top.GetType().Name);
            }
        }

        private void MulliganOrKeepHand(int playerId)
        {
            // Because of the short-circuit, the generator is drawn from only when there are cards.
            // With 3 cards, Next(2) decides, and on 0 a second draw, Next(3), gives the card
            // index. With no cards nothing is drawn and the hand is kept.
            List<int> cards = Table.MulliganCards.FindMulliganCards(playerId);
            if (cards.Count > 0 && Rng.Next(2) == 0)
            {
                Table.Submit(new Play { Type = PlayType.Mulligan, PlayerId = playerId, CardId = cards[Rng.Next(cards.Count)] });
            }
            else
            {
                Table.Submit(new Play { Type = PlayType.EndMulligan, PlayerId = playerId });
            }
        }

        private void PlayCardOrEndTurn(int playerId)
        {
            // The way out is an end-turn play of whatever type GetCurrentEndTurnPlayType gives for
            // the current phase.
            SubmitOneOf(Table.State.GetValidPlays(playerId), PlayType.PlayCard,
                new Play { Type = Table.State.GetCurrentEndTurnPlayType(), PlayerId = playerId });
        }

        private void SelectTarget(int playerId, ChooseTargetBlockingEffect choice)
        {
            // The pooled list is given back at the end, and the chosen id is copied into Targets
            // before that. With no valid target, a random target is asked for instead.
            PoolableList<int> targets = Table.Targets.FindValidTargetsFromEffect(choice);
            if (targets.Count > 0)
            {
                Table.Submit(new Play { Type = PlayType.SelectTarget, PlayerId = playerId, Targets = { targets[Rng.Next(targets.Count)] } });
            }
            else
            {
                Table.Submit(new Play { Type = PlayType.SelectRandomTarget, PlayerId = playerId });
            }
            Table.Instances.Return(targets);
        }

        private void PlayOrKeepSuperblockCard(int playerId)
        {
            // Ending the superblock phase carries the card id that GetSuperblockCardId gives.
            SubmitOneOf(Table.State.GetValidPlaysForSuperblock(playerId), PlayType.PlaySuperblockCard,
                new Play { Type = PlayType.EndSuperblock, PlayerId = playerId, CardId = Table.State.GetSuperblockCardId() });
        }

        /// <summary>
        /// Submits, as the given type, one of the valid plays, or the way out of the phase.
        /// </summary>
        private void SubmitOneOf(PoolableList<Play> plays, PlayType type, Play wayOut)
        {
            // One draw always happens, even with no plays. With 3 valid plays, Next(4) gives the
            // pick: 0, 1 or 2 submits that play retyped as type, and 3 submits wayOut.
            int pick = Rng.Next(plays.Count + 1);
            if (pick < plays.Count)
            {
                plays[pick].Type = type;
                Table.Submit(plays[pick]);
            }
            else
            {
                Table.Submit(wayOut);
            }
            // This runs only after Submit, because the submitted play is one of the pooled
            // instances. The wayOut play is not pooled and is left alone.
            Table.Return(plays);
        }
    }

    /// <summary>
    /// The host's hold on the running game: sends each play to the service ServiceFactory gives for
    /// its type and prints the play with its outcome.
    /// </summary>
    public class Table
    {
        /// <summary>
        /// These five fields are public because RandomSide reads the game through them, while the
        /// private ones serve only submitting and printing.
        /// </summary>
        public readonly EffectCollection Effects;
        public readonly GameStateUtils State;
        public readonly MulliganCardFinder MulliganCards;
        public readonly TargetEntityFinder Targets;
        public readonly InstanceManager Instances;
        private readonly ServiceFactory Services;
        private readonly PlayerEntityFinder Players;
        private readonly TurnCountGetter Turns;
        private readonly EntityModel Model;
        private readonly CardDataProvider Cards;

        public Table(IInjector injector)
        {
            IInjectionBinder binder = injector.binder;
            Effects = binder.GetInstance<EffectCollection>();
            State = binder.GetInstance<GameStateUtils>();
            MulliganCards = binder.GetInstance<MulliganCardFinder>();
            Targets = binder.GetInstance<TargetEntityFinder>();
            Instances = binder.GetInstance<InstanceManager>();
            Services = binder.GetInstance<ServiceFactory>();
            Players = binder.GetInstance<PlayerEntityFinder>();
            Turns = binder.GetInstance<TurnCountGetter>();
            Model = binder.GetInstance<EntityModel>();
            Cards = binder.GetInstance<CardDataProvider>();
        }

        /// <summary>
        /// The local services answer before Process returns.
        /// </summary>
        public bool Submit(Play play)
        {
            // The description and turn are taken before Process, so the line names entities as
            // they were and the turn in which the play was made, e.g. "turn  3 | ... | ok".
            string description = Describe(play);
            int turn = Turns.GetTurnCount();
            string outcome = "no answer";
            bool succeeded = false;
            Action onSuccess = () => { succeeded = true; outcome = "ok"; };
            Action<ServiceFailure> onFailure = failure => outcome = "refused: " + failure;
            // The handlers are attached only around Process, so they see only this play's answer.
            // An answer that comes after Process returns leaves the outcome at "no answer" and
            // gives false.
            Service service = Services.GetService(play.Type);
            service.OnSuccess += onSuccess;
            service.OnFailure += onFailure;
            service.Process(play);
            service.OnSuccess -= onSuccess;
            service.OnFailure -= onFailure;
            Console.WriteLine("turn {0,2} | {1} | {2}", turn, description, outcome);
            return succeeded;
        }

        /// <summary>
        /// The mulligan is made by both players at once and its blocking effect names no player, so
        /// the first player still holding a mulligan acts.
        /// </summary>
        public int FindActingPlayer()
        {
            // The mulligan test comes before the BlockingEffect test. Any other effect that is not
            // a BlockingEffect, or no effect at all, throws.
            Effect top = Effects.Peek();
            if (top is MulliganPhaseBlockingEffect)
            {
                return Players.FindFirstPlayerOfFaction(typeof(Mulligan));
            }
            var blocking = top as BlockingEffect;
            if (blocking == null)
            {
                throw new InvalidOperationException("The game waits on " + (top == null ? "nothing" : top.GetType().Name));
            }
            return blocking.PlayerId;
        }

        /// <summary>
        /// Each play goes back to the pool before the list that holds it.
        /// </summary>
        public void Return(PoolableList<Play> plays)
        {
            foreach (Play play in plays)
            {
                Instances.Return(play);
            }
            Instances.Return(plays);
        }

        public void PrintResult(GameStateData state)
        {
            string winner = state.GetWinningPlayerGuid();
            // A null winner guid prints as "none", followed by one line per player entity with its
            // computed health.
            Console.WriteLine("Game over after turn {0} ({1}): winner {2}", Turns.GetTurnCount(), state.EndState, winner ?? "none");
            foreach (Entity player in Players.FindPlayerEntities())
            {
                Console.WriteLine("  {0} ({1}): health {2}", PlayerName(player.Id), Player.GetGuidFromEntity(player),
                    player.GetComponent<Health>().CalculateHealth());
            }
        }

        private string Describe(Play play)
        {
            // A CardId of -1 adds no card name. Each target id is turned into a name in turn.
            string text = PlayerName(play.PlayerId) + " " + play.Type;
            if (play.CardId != -1)
            {
                text += " " + EntityName(play.CardId);
            }
            if (play.Targets.Count > 0)
            {
                text += " -> " + string.Join(", ", play.Targets.ConvertAll(EntityName));
            }
            return text;
        }

        private string EntityName(int entityId)
        {
            // The tests run in this order: an unknown id, a player hero, a lane by its combat
            // order index, the trick zone, and only then card data by the entity's card guid. An
            // entity with no card data prints as "entity #id".
            Entity entity = Model.GetEntityById(entityId);
            if (entity == null)
            {
                return "#" + entityId;
            }
            if (entity.HasComponent<Player>())
            {
                return PlayerName(entityId) + " hero";
            }
            if (entity.HasComponent<Lane>())
            {
                return "lane " + entity.GetComponent<Lane>().CombatOrderIndex;
            }
            if (entity.HasComponent<OneTimeEffectZone>())
            {
                return "trick zone";
            }
            CardData card = Cards.GetCardData(Card.GetGuid(entity));
            return (card != null ? card.PrefabName : "entity") + " #" + entityId;
        }

        private string PlayerName(int playerId)
        {
            Entity player = Model.GetEntityById(playerId);
            // An id with no entity, for example a play whose PlayerId names none, prints as
            // "host".
            return player == null ? "host" : FactionUtils.GetFactionType(player).ToString();
        }
    }
}
