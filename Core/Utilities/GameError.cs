namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// A small value wrapper that carries the error code stored by GameModel.SetErrorState.
    /// </summary>
    public struct GameError
    {
        public GameErrorCode ErrorCode;

        public GameError(GameErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }
        
        public override string ToString()
        {
            return $"ErrorCode: {ErrorCode}";
        }
    }
}
