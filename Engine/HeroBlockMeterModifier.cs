using System;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Charges a hero's block meter. The meter stays between 0 and MeterMax.
    /// </summary>
    public class HeroBlockMeterModifier
    {
        [Inject]
        public MtRandom Rng { private get; set; }

        /// <summary>
        /// Returns the new meter value.
        /// </summary>
        public virtual int ChargeMeter(SuperBlocker superBlocker, int chargeAmount)
        {
            superBlocker.MeterValue = Math.Max(0, Math.Min(superBlocker.MeterMax, superBlocker.MeterValue + chargeAmount));
            return superBlocker.MeterValue;
        }

        public virtual int ChargeMeterToMax(SuperBlocker superBlocker)
        {
            superBlocker.MeterValue = superBlocker.MeterMax;
            return superBlocker.MeterValue;
        }

        /// <summary>
        /// One of the table's amounts, picked at random; a hero without a table, or with an empty
        /// one, charges nothing.
        /// </summary>
        public virtual int GetChargeAmount(SuperBlocker superBlocker)
        {
            SuperBlockTable table = superBlocker.SuperBlockTable;
            if (table == null || table.ChargeAmounts.Count == 0)
            {
                return 0;
            }
            return table.ChargeAmounts[Rng.Next(table.ChargeAmounts.Count)];
        }
    }
}
