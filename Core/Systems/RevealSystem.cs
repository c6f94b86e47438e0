/*
 * Turns a card face up for each RevealEffect. A missing card throws EntityNotFoundException. A
 * face-down card loses FaceDown and gets a RevealRecord. An already face-up card is left alone
 * with no record, so repeated reveals of one card are recorded once.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class RevealSystem : EffectSystem
    {
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<RevealEffect>(ProcessEffect);
        }

        public void ProcessEffect(RevealEffect effect)
        {
            var card = Model.GetEntityById(effect.TargetId);
            
            if (card == null)
            {
                throw new EntityNotFoundException("Id: " + effect.TargetId);
            }
            
            if (card.HasComponent<FaceDown>())
            {
                RevealCard(card);
            }
        }
        
        private void RevealCard(Entity card)
        {
            // The record holds only the card id.
            card.RemoveComponent<FaceDown>();

            var record = History.AddRecord<RevealRecord>();
            record.TargetId = card.Id;
        }
    }
}
