/*
 * Editing progress of designed content, from first design through to finished.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum DesignStatus
    {
        InDesign            = 0,
        DraftComplete       = 1,
        NeedsRevision       = 2,
        Finished            = 3
    }
}
