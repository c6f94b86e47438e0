/*
 * A field-less Record; only its type tells it apart from others.
 */
namespace BravoNor.Engine.Records
{
    public class CombatPhaseEndRecord : Record
    {
    }
}
