namespace BravoNor.Engine
{
    /// <summary>
    /// Marks a system puts on an effect to tell later handlers and records what happened to it.
    /// </summary>
    public enum EffectTagType
    {
        FullyAbsorbed,
        DamageImmunity,
        SubCausedDeath,
        DeadlyDamage,
        NoMeterChange
    }
}
