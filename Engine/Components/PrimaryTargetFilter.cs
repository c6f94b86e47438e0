/*
 * A TargetEntityFilter subtype with no members; its type alone marks the filter.
 */
namespace BravoNor.Engine.Components
{
    public class PrimaryTargetFilter : TargetEntityFilter
    {
    }
}
