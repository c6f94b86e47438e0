/*
 * Looks up a player's deck entity through the DeckEntityId on its DeckAssociation component; the
 * player must have that component.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class DeckRetriever
    {
        [Inject]
        public EntityModel Model { private get; set; }


        public Entity RetieveDeck(Entity player)
        {
            DeckAssociation deckComp = player.GetComponent<DeckAssociation>();
            return Model.GetEntityById(deckComp.DeckEntityId);
        }
    }
}
