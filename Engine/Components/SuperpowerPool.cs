/*
 * Component with one flag, ShuffleAtStartOfGame, which is false unless set.
 */
namespace BravoNor.Engine.Components
{
    public class SuperpowerPool : BaseComponent
    {
        public bool ShuffleAtStartOfGame;
    }
}
