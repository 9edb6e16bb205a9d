// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;

namespace MelriNo.Graphic
{
    /// <summary>
    /// Where text sits in its box: one horizontal and one vertical flag, plus WordWrap. With
    /// several lines, LeftEvenBorder aligns the lines on the left, RightEvenBorder on the right.
    /// </summary>
    [Flags]
    public enum AlignmentEnum
    {
        Left = 0x0001,
        Center = 0x0002,
        Right = 0x0004,
        Top = 0x0010,
        Middle = 0x0020,
        Bottom = 0x0040,
        WordWrap = 0x0100,
        LeftEvenBorder = 0x0200,
        RightEvenBorder = 0x0400,

        LeftTop = Left | Top,
        TopLeft = LeftTop,
        TopCenter = Center | Top,
        TopRight = Right | Top,
        MiddleLeft = Left | Middle,
        MiddleCenter = Center | Middle,
        MiddleRight = Right | Middle,
        BottomLeft = Left | Bottom,
        BottomCenter = Center | Bottom,
        BottomRight = Right | Bottom,
    }
}
