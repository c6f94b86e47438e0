/*
 * Creates one card entity for each id in the node's board ability list and tags each with Owner
 * and BoardAbility components. The injected EntityFactory must be set before
 * InitializeBoardAbilities runs.
 */
using BravoNor.Core.Data;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class BoardAbilityInitializer
    {
        [Inject] public CardEntityFactory EntityFactory { private get; set; }

        public virtual void InitializeBoardAbilities(NodeConfig config)
        {
            var boardAbilities = config.BoardConfig.BoardAbilities;
            // Ids are processed in list order, and an id listed twice yields two separate
            // entities.
            for (var i = 0; i < boardAbilities.Count; i++)
            {
                CreateBoardAbility(boardAbilities[i]);
            }
        }

        private void CreateBoardAbility(int cardId)
        {
            var boardAbilityEntity = EntityFactory.CreateCardEntity(cardId);
            boardAbilityEntity.AddComponent<Owner>();
            boardAbilityEntity.AddComponent<BoardAbility>();
        }
    }
}
