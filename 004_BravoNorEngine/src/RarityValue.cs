namespace BravoNor.Engine
{
    public enum RarityValue
    {
        Common,
        Uncommon,
        Rare,
        SuperRare,
        Legendary
    }
}
