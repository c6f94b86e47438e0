namespace BravoNor.Engine.Effects
{
    /// <summary>Damage moved to a redirector; OriginalSource is the attacker credited with it.</summary>
    public class RedirectedDamageEffect : DamageEffect
    {
        public int OriginalSource = -1;
    }
}
