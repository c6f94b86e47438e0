/*
 * Conditions that can trigger a game event, such as playing or drawing cards, a turn, a block or
 * combat.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum GameEventTriggerType
    {
        PlayedCard          = 0,
        Turn                = 1,
        FirstBlock          = 2,
        BeforeCombatWithBlock  = 3,
        PlayedAllCards      = 4,
        AllInstancesOfRecord = 5,
        DrawCard            = 6,
        AllInstancesOfPlayCard = 7
    }
}
