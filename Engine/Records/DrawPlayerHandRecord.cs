namespace BravoNor.Engine.Records
{
    /// <summary>Announces one player's opening draw; MessageSystem stores the player under RecordKey.PlayerEntityId.</summary>
    public class DrawPlayerHandRecord : DataBagRecord
    {
    }
}
