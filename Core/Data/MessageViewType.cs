/*
 * How a message is shown: a narrator bubble with top or bottom tail, a text hint, or a card
 * callout.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum MessageViewType
    {
        NarratorBubbleTailTop           = 0,
        NarratorBubbleTailBottom        = 1,
        TextHint                        = 2,
        CardCallout                     = 3
    }
}
