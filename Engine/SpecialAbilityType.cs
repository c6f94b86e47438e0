namespace BravoNor.Engine
{
    /// <summary>
    /// Abilities listed on card data and in records.
    /// </summary>
    public enum SpecialAbilityType
    {
        Armor,
        DamageImmunity,
        Truestrike,
        Lethal,
        Frenzy,
        Strikethrough,
        MrPPunishTheUnInformed
    }
}
