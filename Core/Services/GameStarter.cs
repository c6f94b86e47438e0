/*
 * Starts a game by acquiring a pooled StartGameEffect, adding it as a new group to the shared
 * effect collection, and processing that collection right away.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Services
{
    public class GameStarter
    {
        [Inject]
        public InstanceManager Instances { private get; set; }
        [Inject]
        public EffectCollection Effects { private get; set; }
        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }

        public virtual void StartGame()
        {
            var startGame = Instances.Acquire<StartGameEffect>();
            Effects.AddGroup(startGame);
            EffectCollectionProcessor.ProcessEffects(Effects);
        }
    }
}
