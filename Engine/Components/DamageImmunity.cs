namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A card with it takes no damage.
    /// </summary>
    public class DamageImmunity : GrantableAbility
    {
        public static bool IsImmuneToDamage(Entity entity)
        {
            return entity.HasGrantableAbility<DamageImmunity>();
        }
    }
}
