/*
 * CardGuid starts at -1, and DeckPosition starts at TOP, the enum's zero value.
 */
namespace BravoNor.Engine.Effects
{
    public class CreateCardInDeckEffect : Effect
    {
        public int CardGuid = -1;
        public int AmountToCreate;
        public DeckPosition DeckPosition;
    }
}
