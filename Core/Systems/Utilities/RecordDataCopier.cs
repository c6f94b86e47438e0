/*
 * Snapshots an entity's current combat-relevant state into a record: computed health and attack,
 * plus a list of special ability flags. The calculators apply modifiers, so the record holds
 * effective values rather than base ones. SpecialAbilityChecker turns component and ability
 * presence into SpecialAbilityType entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Core.Utilities;


namespace BravoNor.Core.Systems.Utilities {
    public class RecordDataCopier {
        [Inject]
        public AttackCalculator AttackCalculator { private get; set; }
        [Inject]
        public HealthCalculator HealthCalculator { private get; set; }
        [Inject]
        public SpecialAbilityChecker SpecialAbilityChecker { private get; set; }

        /// <summary>
        /// Copying happens in three independent steps; any step whose source component is missing
        /// leaves that part of the record untouched.
        /// </summary>
        public virtual void CopyEntityStateToRecord(Entity entity, EntityState record) {
            CopyHealth(entity, record);
            CopyAttack(entity, record);
            CopyAbilities(entity, record);
        }

        /// <summary>
        /// Without a Health component, record.Health keeps whatever value it already had.
        /// </summary>
        private void CopyHealth(Entity entity, EntityState record) {
            var healthComponent = entity.GetComponent<Health>();
            if (healthComponent != null) {
               record.Health = HealthCalculator.CalculateHealth(healthComponent);
            }
        }

        /// <summary>
        /// Same pattern as health: no Attack component leaves record.Attack unchanged.
        /// </summary>
        private void CopyAttack(Entity entity, EntityState record) {
            var attackComponent = entity.GetComponent<Attack>();
            if(attackComponent != null) {
                record.Attack = AttackCalculator.CalculateAttack(attackComponent);
            }
        }

        
        private void CopyAbilities(Entity entity, EntityState record) {
            // Abilities are appended to the record's existing list, which is not cleared first.
            SpecialAbilityChecker.AddSpecialAbilities(record.Abilities, entity);
        }
    }

    /// <summary>
    /// Maps what an entity has into SpecialAbilityType flags, so each ability found adds one entry.
    /// </summary>
    public class SpecialAbilityChecker {
        /// <summary>
        /// Entries are added in a fixed order, and this method never clears the list, so calling it
        /// twice on the same list repeats entries.
        /// </summary>
        public virtual void AddSpecialAbilities(List<SpecialAbilityType> abilities, Entity entity) {
            // Armor is detected by component presence; the rest are detected as grantable
            // abilities via EntityUtils.
            if (entity.HasComponent<Armor>()) {
                abilities.Add(SpecialAbilityType.Armor);
            }
            if (EntityUtils.HasGrantableAbility<DamageImmunity>(entity)) {
                abilities.Add(SpecialAbilityType.DamageImmunity);
            }
            if (EntityUtils.HasGrantableAbility<Truestrike>(entity)) {
                abilities.Add(SpecialAbilityType.Truestrike);
            }
            if (EntityUtils.HasGrantableAbility<Deadly>(entity)) {
                // A Deadly grantable ability is reported under the Lethal flag.
                abilities.Add(SpecialAbilityType.Lethal);
            }
            if (EntityUtils.HasGrantableAbility<Frenzy>(entity)) {
                abilities.Add(SpecialAbilityType.Frenzy);
            }
            if (EntityUtils.HasGrantableAbility<Strikethrough>(entity)) {
                abilities.Add(SpecialAbilityType.Strikethrough);
            }
            if (HasNamedTriggeredAbility(entity, NamedTriggeredAbility.MrPePunishTheUninformed)) {
                abilities.Add(SpecialAbilityType.MrPPunishTheUnInformed);
            }
        }
        
        /// <summary>
        /// Named triggered abilities are stored as integers in the ShowTriggeredIcon component, so
        /// the enum is cast to int for the lookup; no icon means none.
        /// </summary>
        private bool HasNamedTriggeredAbility(Entity card, NamedTriggeredAbility namedAbility) {
            var icon = card.GetComponent<ShowTriggeredIcon>();
            if (icon == null) {
                return false;
            }
            return icon.NamedAbilities.Contains((int) namedAbility);
        }
    }
}
