using System;

namespace BravoNor.Core.Application.Data
{
    /// <summary>
    /// The colour classes of cards and heroes. A hero allows every card that shares a colour bit
    /// with it; card data names members case-sensitively, several joined by commas.
    /// </summary>
    [Flags]
    public enum CardColor
    {
        None = 0,
        Red = 1 << 0,
        Orange = 1 << 1,
        Yellow = 1 << 2,
        Green = 1 << 3,
        Blue = 1 << 4,
        Purple = 1 << 5,
        Pink = 1 << 6,
        Brown = 1 << 7,
        Black = 1 << 8,
        White = 1 << 9,
    }
}
