/*
 * Tests the effect engine of a started game: the order in which plays, triggers and state checks
 * run, how effects are routed to systems and cancelled, how a copied game runs apart from its
 * source, how game-over effects stop processing, how the effect queue marks group boundaries, and
 * how pooled lists, effects and components behave. Four of the six tests build the nested Game,
 * which arranges the example data, composes it and submits StartGame, so each of them begins with
 * the zombies' main phase waiting. They submit plays and then read Effects.Peek() and the records
 * added to History.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoNor.Core;
using BravoNor.Core.AI;
using BravoNor.Core.Data;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;
using BravoNor.Example;
using strange.extensions.injector.api;
using Xunit;

namespace BravoNor.Tests
{
    /// <summary>
    /// The engine's effect processing, routing and copying, driven through the first commit's
    /// systems and services in a game composed as the example host does it.
    /// </summary>
    public class EngineCoreTests
    {
        /// <summary>
        /// Ending both main phases leaves a surprise-phase blocker on top. Running the processor
        /// again with nothing answered must keep that blocker and add no record. The zombies then
        /// answer it by playing guid 251.
        /// </summary>
        [Fact]
        public void APlayRunsItsGroupsDepthFirstRightAfterTheAnsweredBlockerThenWaitsAgain()
        {
            var game = new Game();
            game.Submit(PlayType.EndTurn, game.Zombies);
            game.Submit(PlayType.EndTurn, game.Plants);
            var blocker = Assert.IsType<SurprisePhaseBlockingEffect>(game.Effects.Peek());
            int records = game.History.Records.Count;
            game.Get<EffectCollectionProcessor>().ProcessEffects(game.Effects);
            Assert.Same(blocker, game.Effects.Peek());
            Assert.Equal(records, game.History.Records.Count);

            // Grave Strike's on-play damage is a trigger queued at the play's group boundary: it runs
            // before the state check (its discard) that the play queued earlier, and both before the
            // phase resume queued with the next blocker; the turn's later groups wait behind it.
            Play strike = game.Get<GameStateUtils>().GetValidPlays(game.Zombies).Single(play => game.Guid(play.CardId) == 251);
            // The targets come from the engine's own valid play, so the test does not depend on
            // lane ids.
            Assert.Equal(ServiceFailure.None, game.Submit(PlayType.PlayCard, game.Zombies, strike.CardId, strike.Targets.ToArray()));
            Assert.Equal(new[] { typeof(SunCostDeductedRecord), typeof(PlayOneTimeEffectRecord), typeof(TriggeredAbilityStartRecord),
                typeof(DamageRecord), typeof(DiscardFromPlayRecord), typeof(PhaseResumeRecord) },
                game.History.Records.Skip(records).Select(record => record.GetType()));
            // The surprise phase goes on for the zombies with a new blocker, not the one that was
            // answered.
            var next = Assert.IsType<SurprisePhaseBlockingEffect>(game.Effects.Peek());
            Assert.NotSame(blocker, next);
            Assert.Equal(game.Zombies, next.PlayerId);
        }

        /// <summary>
        /// Lane 0 gets a 201, so exactly one lane has a fighter to attack from. Three effects are
        /// queued after the current group and run while the zombies' end turn is processed.
        /// </summary>
        [Fact]
        public void RoutingIsByExactTypeAndACancelledEffectReachesNoLaterHandler()
        {
            var game = new Game(data => data.GetNode(ExampleData.NodeId).BoardConfig.LaneEntries[0].Cards.Add(201));
            Entity lane = game.Get<PlayableLocationEntityFinder>().FindLaneEntitiesInCombatOrder().Single(l => l.GetComponent<Lane>().FighterIds.Count > 0);
            int shambler = lane.GetComponent<Lane>().FighterIds[0];
            // An entity that is created and removed at once leaves an id that no longer resolves.
            // The damage effect uses it as its missing source.
            Entity gone = game.Model.CreateEntity();
            game.Model.RemoveEntity(gone);

            // AttackInLaneSystem handles both attack types; the extra attack (a subclass) must hit once.
            game.Effects.AddAfterCurrentGroup(new ExtraAttackInLaneEffect { SourceId = shambler, TargetId = lane.Id, DamageAmount = 3 });
            // Cancelled by EffectValidationSystem (missing source), so DamageSystem never sees it.
            game.Effects.AddAfterCurrentGroup(new DamageEffect { SourceId = gone.Id, TargetId = game.Plants, DamageAmount = 5 });
            // Cancelled while routed (no targets), so the processor does not wait on it.
            game.Effects.AddAfterCurrentGroup(new ChooseTargetBlockingEffect { PlayerId = game.Zombies });
            game.Submit(PlayType.EndTurn, game.Zombies);

            // 17 is 20 minus the 3 from the extra attack. The 5-point hit never landed, and the
            // attack was not handled twice.
            Assert.Equal(17, game.Health(game.Plants));
            Assert.Equal(shambler, game.History.Records.OfType<DamageRecord>().Single().SourceId);
            // The cancelled target choice did not hold the queue, so play moved on to the plants'
            // main phase.
            Assert.Equal(game.Plants, Assert.IsType<MainPhaseBlockingEffect>(game.Effects.Peek()).PlayerId);
        }

        /// <summary>
        /// Copies the game into a prediction injector, changes the copy's model and runs an end
        /// turn there. The original's blocker, hero health and hand must stay as they were.
        /// </summary>
        [Fact]
        public void ACopiedGameRunsOnWithoutTouchingTheOriginal()
        {
            var game = new Game();
            Effect blocker = game.Effects.Peek();
            IInjector simulation = new SimulatedGameSpawner().CreateSimulationForPrediction(game.Injector, game.Get<RngProvider>());
            game.Get<GameStateCopier>().CopyGameStateTo(simulation);
            var effects = simulation.binder.GetInstance<EffectCollection>();
            var model = simulation.binder.GetInstance<EntityModel>();
            int handSize = Game.Hand(game.Model, game.Zombies).Count;

            Assert.NotSame(blocker, effects.Peek());
            // The copy has its own blocker of the same type and player, and it reports its current
            // effect as routed.
            Assert.Equal((blocker.GetType(), blocker.PlayerId, true), (effects.Peek().GetType(), effects.Peek().PlayerId, effects.CurrentEffectRouted));
            model.GetEntityById(game.Plants).GetComponent<Health>().TakeDamage(5);
            Game.Hand(model, game.Zombies).Clear();
            // The end turn goes to the copy's own ServiceFactory, so only the copy's queue moves
            // on to the plants.
            var service = simulation.binder.GetInstance<ServiceFactory>().GetService(PlayType.EndTurn);
            service.Process(new Play { Type = PlayType.EndTurn, PlayerId = game.Zombies });

            Assert.Equal(game.Plants, effects.Peek().PlayerId);
            Assert.Same(blocker, game.Effects.Peek());
            Assert.False(blocker.IsResolved);
            Assert.Equal(20, game.Health(game.Plants));
            Assert.Equal(handSize, Game.Hand(game.Model, game.Zombies).Count);
        }

        /// <summary>
        /// Ends two games: one by a concede, which goes ahead of the unresolved main-phase blocker,
        /// and one by lethal damage, which yields a LoseEffect. In both, later processing and plays
        /// change nothing.
        /// </summary>
        [Fact]
        public void ConcedeGoesAheadOfTheWaitingBlockerAndAGameOverEffectStaysOnTop()
        {
            var conceded = new Game();
            Effect blocker = conceded.Effects.Peek();
            Assert.Equal(ServiceFailure.None, conceded.Submit(PlayType.Concede, conceded.Plants));
            Assert.IsType<ConcedeEffect>(conceded.Effects.Peek());
            Assert.False(blocker.IsResolved);

            var lost = new Game();
            // 20 equals the plants hero's starting health, which the copy test asserts.
            lost.Effects.AddAfterCurrentGroup(new DamageEffect { TargetId = lost.Plants, DamageAmount = 20 });
            lost.Submit(PlayType.EndTurn, lost.Zombies);
            Assert.IsType<LoseEffect>(lost.Effects.Peek());

            foreach (Game game in new[] { conceded, lost })
            {
                Effect top = game.Effects.Peek();
                int records = game.History.Records.Count;
                // With a game-over effect on top, the processor leaves it there, plays are refused
                // with InvalidPhase, and no record is added.
                game.Get<EffectCollectionProcessor>().ProcessEffects(game.Effects);
                Assert.Equal(ServiceFailure.InvalidPhase, game.Submit(PlayType.EndTurn, game.Zombies));
                Assert.Same(top, game.Effects.Peek());
                Assert.Equal(records, game.History.Records.Count);
            }
        }

        /// <summary>
        /// Trace: c,e form one group; a goes in front of them as its own group; b joins a; d
        /// becomes a group between a,b and c,e. The order is a, b, d, c, e, and a group changes
        /// after b, after d and after e.
        /// </summary>
        [Fact]
        public void ShiftWillChangeGroupOnlyAtTheLastEffectOfTheFrontGroup()
        {
            var queue = new EffectQueue();
            Effect a = new CheckDeathEffect(), b = new CheckDeathEffect(), c = new CheckDeathEffect(), d = new CheckDeathEffect(), e = new CheckDeathEffect();
            // An empty queue already reports a group change.
            Assert.True(queue.ShiftWillChangeGroup());
            queue.AddGroup(c, e);
            queue.InterruptQueue(a);
            Assert.True(queue.ShiftWillChangeGroup());
            queue.AddToCurrentGroup(b);
            queue.AddAfterCurrentGroup(d);
            var seen = new List<(Effect, bool)>();
            for (Effect effect = queue.Peek(); effect != null; queue.Shift(), effect = queue.Peek())
            {
                seen.Add((effect, queue.ShiftWillChangeGroup()));
            }
            Assert.Equal(new[] { (a, false), (b, true), (d, true), (c, false), (e, true) }, seen);
        }

        /// <summary>
        /// Nested FindEntities calls each return a new pooled list, so returning the inner one
        /// inside the loop leaves the outer one intact. The test then checks the rules for
        /// duplicate components and for resetting pooled effects.
        /// </summary>
        [Fact]
        public void FinderResultsAreFreshPerCallAndPooledEffectsAndComponentsKeepTheirRules()
        {
            var instances = new InstanceManager();
            var model = new EntityModel { Instances = instances };
            var finder = new EntityFinder { Model = model, Instances = instances };
            model.CreateEntity().AddComponent<Health>();
            model.CreateEntity();
            var query = new HasComponentQuery(typeof(Health));
            PoolableList<Entity> outer = finder.FindEntities(query);
            // Neither entity has Dead, so the loop runs twice.
            foreach (Entity entity in finder.FindEntities(new LacksComponentQuery(typeof(Dead))))
            {
                PoolableList<Entity> inner = finder.FindEntities(query);
                Assert.NotSame(outer, inner);
                instances.Return(inner);
            }
            Assert.Single(outer);

            Entity hero = outer[0];
            // Adding a second Health throws. Removing Dead, which the entity lacks, does not throw
            // and keeps Health.
            Assert.Throws<InvalidOperationException>(() => hero.AddComponent<Health>());
            hero.RemoveComponent<Dead>();
            Assert.NotNull(hero.GetComponent<Health>());

            var damage = instances.Acquire<DamageEffect>();
            (damage.TargetId, damage.SourceId, damage.EffectEntityId, damage.RequiresTargetValidation) = (1, 2, 3, false);
            damage.Tags.Add(EffectTagType.SubCausedDeath);
            damage.Cancel();
            damage.Resolve();
            instances.Return(damage);
            // Return and then Acquire give back the same object, reset: ids at -1, target
            // validation on, not cancelled, not resolved and with no tags.
            Assert.Same(damage, instances.Acquire<DamageEffect>());
            Assert.Equal((-1, -1, -1, true, false, false, 0), (damage.TargetId, damage.SourceId, damage.EffectEntityId,
                damage.RequiresTargetValidation, damage.IsCancelled, damage.IsResolved, damage.Tags.Count));
        }

        /// <summary>
        /// A started game as the example host composes it: decks, superpowers and turns unshuffled, no
        /// mulligan or superblock, the zombies' only superpower Grave Strike; the zombies' main phase waits.
        /// </summary>
        private class Game : TestGame
        {
            public EffectCollection Effects => Get<EffectCollection>();
            public History History => Get<History>();

            /// <summary>
            /// StartGame is sent with -1 as the player and must succeed before any test uses the
            /// game.
            /// </summary>
            public Game(Action<ExampleData> change = null) : base(1, injector => UseData(injector, Arranged(change)))
            {
                Assert.Equal(ServiceFailure.None, Submit(PlayType.StartGame, -1));
            }

            private static ExampleData Arranged(Action<ExampleData> change)
            {
                var data = new ExampleData();
                NodeConfig node = data.GetNode(ExampleData.NodeId);
                foreach (PlayerParameters side in new[] { node.PlayerConfig.Parameters, node.OpponentConfig.Parameters })
                {
                    (side.ShuffleDeckAtStartOfGame, side.ShuffleSuperpowerPoolAtStartOfGame, side.MulliganAtStartOfGame, side.SuperBlockHealthThreshold) = (false, false, false, 0);
                }
                // Only 251 is left among the zombie hero's superpowers, which the first test's
                // Single lookup relies on.
                data.GetHero("zombie-hero").SuperpowerCardIds.RemoveAll(id => id != 251);
                // The test's change runs after the defaults, so it can override them.
                change?.Invoke(data);
                return data;
            }

            /// <summary>
            /// Sends the play to its service; None when it succeeds, else the failure.
            /// </summary>
            public ServiceFailure Submit(PlayType type, int playerId, int cardId = -1, params int[] targets) =>
                Process(type, playerId, cardId, targets).Value;

        }
    }
}
