namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// Start settings of one player: health, deck and hand sizes, draws, sun and super-block.
    /// </summary>
    public class PlayerParameters
    {
        public FactionType Faction;
        public int InitialHealth;
        public int MinimumDeckSize;
        public bool ShuffleDeckAtStartOfGame;
        public bool ShuffleSuperpowerPoolAtStartOfGame;
        public int InitialCardsToDrawFromDeck;
        public int InitialCardsToDrawFromSuperpowerPool;
        public int NumCardsToDrawPerTurn;
        public int MaxHandSize;
        public int InitialSunCount;
        public SuperBlockTable SuperBlockTable;
        public int SuperBlockHealthThreshold;
        public int BlockMeterMax;
        public bool MulliganAtStartOfGame;
        public bool DiesWhenDrawingOnEmpty;
        public bool HasTimedTurns;
        public bool CreateAllCardsInDeck;

        /// <summary>
        /// A shallow copy: value settings are independent, the SuperBlockTable is shared.
        /// </summary>
        public PlayerParameters Clone()
        {
            return (PlayerParameters)MemberwiseClone();
        }
    }
}
