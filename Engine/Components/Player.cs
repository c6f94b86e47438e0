namespace BravoNor.Engine.Components
{
    public class Player : BaseComponent
    {
        public string Guid;

        /// <summary>
        /// Gives null when the entity has no Player component.
        /// </summary>
        public static string GetGuidFromEntity(Entity entity)
        {
            Player player = entity.GetComponent<Player>();
            return player == null ? null : player.Guid;
        }
    }
}
