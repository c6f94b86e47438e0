/*
 * Enum with the single value Connected, which is therefore its default.
 */
namespace BravoNor.Engine
{
    public enum Connectivity
    {
        Connected
    }
}
