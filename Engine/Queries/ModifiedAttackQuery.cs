using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches entities whose AttackValue carries at least one modifier.
    /// </summary>
    public class ModifiedAttackQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Attack attack = entity.GetComponent<Attack>();
            return attack != null && attack.AttackValue.Modifiers.Count > 0;
        }
    }
}
