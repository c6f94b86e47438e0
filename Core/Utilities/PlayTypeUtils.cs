/*
 * Maps an effect to an end-turn play type. A main-phase blocking effect gives EndTurn, and a
 * surprise-phase one gives EndSurpriseTurn. Any other effect, or null, gives Unknown.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
    public class PlayTypeUtils
    {
        public static PlayType GetEndTurnPlayType(Effect effect)
        {
            if (effect is MainPhaseBlockingEffect)
            {
                return PlayType.EndTurn;
            }
            else if (effect is SurprisePhaseBlockingEffect)
            {
                return PlayType.EndSurpriseTurn;
            }

            return PlayType.Unknown;
        }
    }
}
