/*
 * Records a concession as a ConcedeRecord holding the conceding player's id. Nothing else about
 * the game is changed here.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class ConcedeSystem : EffectSystem
	{
		[Inject]
		public History History { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<ConcedeEffect>(ProcessEffect);
		}
		
		private void ProcessEffect(ConcedeEffect effect)
		{
			var record = History.AddRecord<ConcedeRecord>();
			record.PlayerId = effect.PlayerId;
		}
	}
}
