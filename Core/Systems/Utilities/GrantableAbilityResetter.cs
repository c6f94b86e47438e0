/*
 * Resets every grantable ability component on a card in place and then hands the fetched component
 * collection back to the instance manager.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities {
    public class GrantableAbilityResetter {
        [Inject]
        public InstanceManager Instances { private get; set; }

        public void Reset(Entity card) {
            var outAbilities = card.GetComponents<GrantableAbility>();
            foreach (GrantableAbility ability in outAbilities) {
                ability.Reset();
            }
            // The collection from GetComponents comes from the instance pool, so it is returned
            // once the loop is done and must not be kept.
            Instances.Return(outAbilities);
        }
    }
}
