/*
 * Links cards to one-time effect zones in both directions: the card's OneTimeEffectZoneElement
 * lists zone ids, and each zone's OneTimeEffectZone.CardIds lists card ids. Removal clears the
 * card from every zone it lists and then drops the element component.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class OneTimeEffectZoneModifier
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public void AddCardToOneTimeEffectZone(int cardId, int locationId)
        {
            Entity card = Model.GetEntityById(cardId);

            // GetOrAdd lets one card be recorded in more than one zone.
            OneTimeEffectZoneElement zoneElement = card.GetOrAddComponent<OneTimeEffectZoneElement>();
            zoneElement.OneTimeEffectZoneIds.Add(locationId);

            Entity oneTimeEffectZone = Model.GetEntityById(locationId);
            // locationId must name an entity that has a OneTimeEffectZone component.
            oneTimeEffectZone.GetComponent<OneTimeEffectZone>().CardIds.Add(card.Id);
        }

        public void RemoveCardFromOneTimeEffectZones(int cardId)
        {
            Entity card = Model.GetEntityById(cardId);
            OneTimeEffectZoneElement zoneElement = card.GetComponent<OneTimeEffectZoneElement>();

            // A card in no zone has no element, so removal does nothing.
            if (zoneElement != null)
            {
                foreach (int locationId in zoneElement.OneTimeEffectZoneIds)
                {
                    RemoveCardFromOneTimeEffectZone(locationId, card);
                }

                card.RemoveComponent<OneTimeEffectZoneElement>();
            }
        }

        private void RemoveCardFromOneTimeEffectZone(int oneTimeEffectZoneId, Entity card)
        {
            Entity oneTimeEffectZone = Model.GetEntityById(oneTimeEffectZoneId);
            oneTimeEffectZone.GetComponent<OneTimeEffectZone>().CardIds.Remove(card.Id);
        }
    }
}
