/*
 * Lists the kinds of grantable ability; None is first, so it is the default value.
 */
namespace BravoNor.Engine.Components
{
    public enum GrantableAbilityType
    {
        None,
        DamageImmunity,
        Deadly,
        Frenzy,
        Truestrike,
        Strikethrough,
        Afterlife,
        MinHealth,
        GrantNoExtraAttacks,
        GravestoneSpy
    }
}
