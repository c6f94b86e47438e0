/*
 * Charges a player's SuperBlocker meter by the amount in the effect and writes a history record.
 * The record is written only when HeroBlockMeterModifier actually changed the meter value.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Systems
{
	public class ChargeBlockMeterSystem : EffectSystem
	{
		[Inject]
		public EntityModel EntityModel { private get; set; }
		
		[Inject]
		public History History { private get; set; }

		[Inject]
		public HeroBlockMeterModifier HeroBlockMeterModifier { private get; set; }
		
		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<ChargeBlockMeterEffect>(ProcessEffect);
		}
		
		public void ProcessEffect(ChargeBlockMeterEffect effect)
		{
			var playerEntity = EntityModel.GetEntityById(effect.TargetId);
			var superblock = playerEntity.GetComponent<SuperBlocker>();
			int meterValue = superblock.MeterValue;
			
			int newMeterValue = HeroBlockMeterModifier.ChargeMeter(superblock, effect.ChargeAmount);

			// A charge that leaves the meter unchanged produces no record.
			if (newMeterValue != meterValue)
			{
				// The record stores the new meter value and the requested ChargeAmount, which is
				// not necessarily the difference that was actually applied.
				RecordChargeBlockMeter(newMeterValue, playerEntity.Id, effect, effect.ChargeAmount);
			}
		}
				
		private void RecordChargeBlockMeter(int meterValue, int playerId, Effect effect, int chargeAmount)
		{
			var record = History.AddRecord<ChargeBlockMeterRecord>();
			record.PlayerId = playerId;
			record.BlockMeterValue = meterValue;
			record.SourceId = effect.SourceId;
			record.TargetId = effect.TargetId;
			record.EffectEntityId = effect.EffectEntityId;
			record.ChargeAmount = chargeAmount;
		}
	}
}
