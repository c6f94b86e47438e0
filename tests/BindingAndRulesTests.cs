/*
 * Engine rules are checked two ways. Compose binds the game, turn structure and AI without setting
 * up a game, which is enough to ask for the turn's phase effects. Board composes and sets up the
 * example game, finds its first lane and both player entities, and places fighters in that lane by
 * card id. Damage and Buff fill effects that Board.Acquire takes from the game's InstanceManager,
 * and Board.Run queues them as one group and processes them, so each assertion after Run sees
 * their results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoNor.Core.AI;
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Application;
using BravoNor.Core.Services;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Utilities;
using BravoNor.Example;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using Xunit;

namespace BravoNor.Tests
{
    /// <summary>
    /// The rules the engine types carry hold when the first commit's systems run them.
    /// </summary>
    public class BindingAndRulesTests
    {
        /// <summary>
        /// Run once with surprises on and once with them off; the surprise phase only appears when
        /// it is enabled.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TurnStructureAddsThePhasesInOrder(bool disableSurprises)
        {
            IInjector injector = Compose(new SystemBindingConfig { RngSeed = 1 }, disableSurprises);
            var model = injector.binder.GetInstance<EntityModel>();
            // Compose sets up no game, so the two player entities are made by hand with Player and
            // a faction component; their ids are the PlayerId the phase effects are expected to
            // carry.
            Entity plants = model.CreateEntity();
            plants.AddComponent<Player>();
            plants.AddComponent<Plants>();
            Entity zombies = model.CreateEntity();
            zombies.AddComponent<Player>();
            zombies.AddComponent<Zombies>();

            // Each effect is reduced to its type and PlayerId so that the list compares by value.
            var phases = injector.binder.GetInstance<TurnEffectsFactory>().CreateTurnEffects()
                .Select(effect => (effect.GetType(), effect.PlayerId)).ToList();

            var expected = new List<(Type, int)>
            {
                (typeof(ZombieMainPhaseStartEffect), zombies.Id), (typeof(MainPhaseBlockingEffect), zombies.Id), (typeof(PlayerPhaseEndEffect), zombies.Id),
                (typeof(PlantMainPhaseStartEffect), plants.Id), (typeof(MainPhaseBlockingEffect), plants.Id), (typeof(PlayerPhaseEndEffect), plants.Id),
            };
            // The zombies' surprise phase comes after both main phases and before reveal and
            // combat.
            if (!disableSurprises)
            {
                expected.Add((typeof(SurprisePhaseStartEffect), zombies.Id));
                expected.Add((typeof(SurprisePhaseBlockingEffect), zombies.Id));
                expected.Add((typeof(PlayerPhaseEndEffect), zombies.Id));
            }
            // Reveal and combat phases belong to no player, so their PlayerId is -1.
            foreach (Type type in new[] { typeof(RevealPhaseStartEffect), typeof(RevealPhaseEndEffect), typeof(CombatPhasePreStartEffect), typeof(CombatPhaseStartEffect), typeof(CombatPhaseEndEffect) })
            {
                expected.Add((type, -1));
            }
            // List equality checks order as well as content, so a phase out of place fails here.
            Assert.Equal(expected, phases);
        }

        [Fact]
        public void DamageLowersHealthAndLethalDamageIsForgottenWhenHealed()
        {
            var game = new Board();
            Entity zombie = game.PlaceFighter(203, game.Zombies);
            Entity plant = game.PlaceFighter(103, game.Plants);
            Health health = plant.GetComponent<Health>();

            // Card 103 starts at 5 health: 5 - 2 = 3.
            game.Run(Damage(game, zombie, plant, 2));
            Assert.Equal(3, health.CalculateHealth());

            // A further 3 takes it to exactly 0, which tags the effect as a death cause and
            // records the zombie as a lethal source.
            DamageEffect lethal = Damage(game, zombie, plant, 3);
            game.Run(lethal);
            Assert.Equal(0, health.CalculateHealth());
            Assert.Contains(EffectTagType.SubCausedDeath, lethal.Tags);
            Assert.Equal(new[] { zombie.Id }, plant.GetComponent<LethalDamageList>().SourceIds);

            // Healing from 0 to 1 clears the recorded lethal sources as well as raising health.
            var heal = game.Acquire<HealEffect>();
            heal.TargetId = plant.Id;
            heal.HealAmount = 1;
            game.Run(heal);
            Assert.Equal(1, health.CalculateHealth());
            Assert.Empty(plant.GetComponent<LethalDamageList>().SourceIds);

            // Armor 2: of 3 damage 1 gets through, untagged; 2 damage is fully absorbed and cancelled.
            Entity armored = game.PlaceFighter(102, game.Plants);
            armored.AddComponent<Armor>().ArmorValue.BaseValue = 2;
            DamageEffect partly = Damage(game, zombie, armored, 3), fully = Damage(game, zombie, armored, 2);
            game.Run(partly);
            game.Run(fully);
            // Card 102 starts at 3 health, so only the 1 point that got through counts: 3 - 1 = 2.
            Assert.Equal(2, armored.GetComponent<Health>().CalculateHealth());
            Assert.DoesNotContain(EffectTagType.FullyAbsorbed, partly.Tags);
            Assert.Contains(EffectTagType.FullyAbsorbed, fully.Tags);
        }

        [Fact]
        public void ZeroHealthAndDeadlyDamageKillOnTheDeathCheck()
        {
            var game = new Board();
            Entity zombie = game.PlaceFighter(201, game.Zombies);
            Entity deadlyZombie = game.PlaceFighter(202, game.Zombies);
            // Deadly is given as a permanent counter on the zombie.
            deadlyZombie.AddComponent<Deadly>().AddCounter(EffectDuration.Permanent, -1);
            Entity lethallyHit = game.PlaceFighter(101, game.Plants);
            Entity deadlyHit = game.PlaceFighter(103, game.Plants);
            Entity survivor = game.PlaceFighter(102, game.Plants);

            // All four hits run in one group. The plant hit by the Deadly zombie takes 1 + 1 from
            // 5 health and survives on health alone; card 102 takes 1 from 3.
            game.Run(Damage(game, zombie, lethallyHit, 2), Damage(game, deadlyZombie, deadlyHit, 1), Damage(game, deadlyZombie, deadlyHit, 1), Damage(game, zombie, survivor, 1));
            // Deadly damage does not lower health to 0; it leaves a DeadlyDamage marker instead.
            Assert.Equal(3, deadlyHit.GetComponent<Health>().CalculateHealth());
            Assert.True(deadlyHit.HasComponent<DeadlyDamage>());

            // Nothing dies until the death check runs; a fighter removed from play no longer has
            // LaneElement, while the survivor keeps it.
            game.Run(game.Acquire<CheckDeathEffect>());
            Assert.False(lethallyHit.HasComponent<LaneElement>());
            Assert.False(deadlyHit.HasComponent<LaneElement>());
            Assert.True(survivor.HasComponent<LaneElement>());
        }

        [Fact]
        public void TurnModifiersExpireAndNextTurnModifiersStartAtTurnEnd()
        {
            var game = new Board();
            Entity plant = game.PlaceFighter(102, game.Plants);
            SunCounter sun = game.Plants.GetComponent<SunCounter>();
            var gainSun = game.Acquire<GainSunEffect>();
            gainSun.TargetId = game.Plants.Id;
            gainSun.Amount = 2;
            gainSun.ActivationTime = ActivationTime.NextTurn;
            // The damage has no source, so Damage gives it SourceId -1. The NextTurn sun gain is
            // held back rather than applied now.
            game.Run(Buff(game, plant, 2, 2, EffectDuration.Turn), Buff(game, plant, 0, 1, EffectDuration.Permanent), Damage(game, null, plant, 1), gainSun);
            // Card 102 is 2/3 at base: health 3 + 2 + 1 - 1 = 5, and attack 2 + 2 = 4.
            Assert.Equal(5, plant.GetComponent<Health>().CalculateHealth());
            Assert.Equal(4, plant.GetComponent<Attack>().CalculateAttack());
            Assert.Equal(1, ModifiableIntCalculator.CalculateValue(sun.Amount));

            // Turn end drops the Turn buff, giving health 3 + 1 - 1 = 3 and attack 2, and leaves
            // only the permanent +1 on MaxHealth. It also applies the held-back sun gain of 2.
            game.Run(game.Acquire<TurnEndEffect>());
            Assert.Equal(3, plant.GetComponent<Health>().CalculateHealth());
            Assert.Equal(2, plant.GetComponent<Attack>().CalculateAttack());
            Assert.Single(plant.GetComponent<Health>().MaxHealth.Modifiers);
            Assert.Equal(1 + 2 + 1, ModifiableIntCalculator.CalculateValue(sun.Amount));
        }

        private static DamageEffect Damage(Board game, Entity source, Entity target, int amount)
        {
            var damage = game.Acquire<DamageEffect>();
            // A null source becomes -1, the id used here for sourceless damage.
            damage.SourceId = source == null ? -1 : source.Id;
            damage.TargetId = target.Id;
            damage.DamageAmount = amount;
            return damage;
        }

        private static BuffEffect Buff(Board game, Entity target, int attack, int health, EffectDuration duration)
        {
            var buff = game.Acquire<BuffEffect>();
            buff.TargetId = target.Id;
            buff.AttackDelta = attack;
            buff.HealthDelta = health;
            buff.BuffDuration = duration;
            return buff;
        }

        /// <summary>
        /// This gives a bound injector with no game set up: configured bindings with the card data
        /// mapper and copier, then the turn structure with surprises as asked, then the example's
        /// default AI.
        /// </summary>
        private static IInjector Compose(SystemBindingConfig config, bool disableSurprises)
        {
            IInjector injector = new InjectionBinder().injector;
            GameBinder.AddConfiguredBindings(injector,
                new ExternalBindings { CardDataProvider = new CardDataMapper(), CardDataCopier = CardDataCopier.GetInstance() },
                config);
            GameBinder.AddTurnStructure(injector, disableSurprises);
            ExampleHost.AddAiBindings(injector, new ExampleAi());
            return injector;
        }

        /// <summary>
        /// The example's game, set up but not started, with fighters placed in its first lane.
        /// </summary>
        private sealed class Board
        {
            private readonly IInjectionBinder Binder;
            private readonly Entity Lane;
            public readonly Entity Plants;
            public readonly Entity Zombies;

            public Board()
            {
                // SetUpGame must return non-null, or the test fails before any fighter is placed.
                IInjector injector = ExampleHost.ComposeGame(1);
                Binder = injector.binder;
                Assert.NotNull(ExampleHost.SetUpGame(injector));
                var finder = Binder.GetInstance<EntityFinder>();
                // Every fighter placed by this board goes into the first lane entity that
                // FindEntities returns.
                Lane = finder.FindEntities(new HasComponentQuery(typeof(Lane)))[0];
                // Faction components are matched only on entities that also have Player, which
                // picks out the player entity itself.
                Plants = finder.FindEntities(new HasComponentQuery(typeof(Plants))).First(e => e.HasComponent<Player>());
                Zombies = finder.FindEntities(new HasComponentQuery(typeof(Zombies))).First(e => e.HasComponent<Player>());
            }

            public T Acquire<T>() where T : Effect
            {
                // Effects come from the game's InstanceManager rather than being constructed
                // directly.
                return Binder.GetInstance<InstanceManager>().Acquire<T>(true);
            }

            public Entity PlaceFighter(int cardId, Entity player)
            {
                // The card is made with its default owner, then played into the lane for the given
                // player.
                Entity card = Binder.GetInstance<CardEntityFactory>().CreateCardEntityWithDefaultOwner(cardId);
                Binder.GetInstance<LaneModifier>().PlayCardInLane(card.Id, Lane.Id, player.Id);
                return card;
            }

            public void Run(params Effect[] effects)
            {
                // The effects share the game's one EffectCollection, which is then processed
                // before Run returns.
                var queue = Binder.GetInstance<EffectCollection>();
                queue.AddGroup(effects);
                Binder.GetInstance<EffectCollectionProcessor>().ProcessEffects(queue);
            }
        }
    }
}
