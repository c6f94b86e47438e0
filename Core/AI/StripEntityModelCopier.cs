using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Copies the whole model, then turns every face-down card that the simulating player does not
    /// own into a placeholder with the AI's dummy gravestone stats and no abilities, so a
    /// simulation cannot read the cards hidden from its player.
    /// Draws are hidden separately: the simulation that strips also swaps in DummyDrawCardSystem.
    /// </summary>
    public class StripEntityModelCopier : FullEntityModelCopier
    {
        [Inject]
        public DummyCardFactory DummyCardFactory { private get; set; }

        [Inject]
        public AiContext AiContext { private get; set; }

        public override void Copy(EntityModel sourceModel, EntityModel targetModel, InstanceManager instanceManager)
        {
            base.Copy(sourceModel, targetModel, instanceManager);
            foreach (Entity entity in targetModel.GetAllEntities())
            {
                if (entity.HasComponent<FaceDown>() && EntityUtils.GetOwnerId(entity) != AiContext.GetSimulatingPlayerId())
                {
                    DummyCardFactory.DummifyCard(entity);
                }
            }
        }
    }
}
