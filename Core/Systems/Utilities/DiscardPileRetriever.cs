/*
 * Resolves a player's discard pile entity from the DiscardPileId on its DiscardPileAssociation
 * component; the player must carry that component.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class DiscardPileRetriever
    {
        [Inject]
        public EntityModel Model { private get; set; }


        public Entity RetrieveDiscardPile(Entity player)
        {
            DiscardPileAssociation discardComp = player.GetComponent<DiscardPileAssociation>();
            return Model.GetEntityById(discardComp.DiscardPileId);
        }
    }
}
