namespace BravoNor.Engine
{
    /// <summary>
    /// The side a player or card is on. PLANTS/Plant and ZOMBIE/Zombie are other callers' names for
    /// Plants and Zombies.
    /// </summary>
    public enum FactionType
    {
        Plants = 0,
        Zombies = 1,
        Neutral = 2,
        Machine = 3,

        PLANTS = Plants,
        Plant = Plants,
        ZOMBIE = Zombies,
        Zombie = Zombies
    }
}
