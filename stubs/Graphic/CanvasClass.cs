// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System.Drawing;

namespace MelriNo.Graphic
{
    /// <summary>
    /// An abstract drawing surface in pixels, origin top left. The properties set the state that
    /// the following drawing calls use. Colours are uint 0xRRGGBB (a non-zero top byte is alpha).
    /// </summary>
    public abstract class CanvasClass
    {
        protected CanvasClass()
        {
            ForeGroundColor = 0x000000;
            BackGroundColor = 0xFFFFFF;
            LineWidth = 1;
            FontSize = 9;
            TextAlignment = AlignmentEnum.LeftTop;
        }

        /// <summary>Width of the surface.</summary>
        public abstract float Width { get; }

        /// <summary>Height of the surface.</summary>
        public abstract float Height { get; }

        /// <summary>Colour of lines, fills and text.</summary>
        public uint ForeGroundColor { get; set; }

        /// <summary>Colour that Clear fills with.</summary>
        public uint BackGroundColor { get; set; }

        /// <summary>Width of lines and rectangle borders.</summary>
        public float LineWidth { get; set; }

        /// <summary>Font size in points.</summary>
        public float FontSize { get; set; }

        public bool FontBold { get; set; }

        /// <summary>Where DrawText places text in its box, or around its point.</summary>
        public AlignmentEnum TextAlignment { get; set; }

        /// <summary>Fills the whole surface with the background colour.</summary>
        public abstract void Clear();

        public abstract void DrawLine(float x1, float y1, float x2, float y2);

        /// <summary>
        /// Joins the points (x[i], y[i]); a NaN coordinate breaks the line.
        /// </summary>
        public abstract void DrawPolyline(float[] x, float[] y);

        public abstract void DrawRectangle(float x, float y, float width, float height);

        public abstract void DrawFilledRectangle(float x, float y, float width, float height);

        public abstract void DrawImage(Image image, float x, float y, float width, float height);

        /// <summary>Draws text in the box, aligned and wrapped by TextAlignment and clipped to the box.</summary>
        public abstract void DrawText(float x, float y, float width, float height, string text);

        /// <summary>Draws text at a point; TextAlignment tells which side of the text the point is on.</summary>
        public void DrawText(float x, float y, string text)
        {
            float width = GetTextWidth(text);
            float height = GetTextHeight(text);
            if ((TextAlignment & AlignmentEnum.Center) != 0)
            {
                x -= width / 2;
            }
            else if ((TextAlignment & AlignmentEnum.Right) != 0)
            {
                x -= width;
            }
            if ((TextAlignment & AlignmentEnum.Middle) != 0)
            {
                y -= height / 2;
            }
            else if ((TextAlignment & AlignmentEnum.Bottom) != 0)
            {
                y -= height;
            }
            AlignmentEnum saved = TextAlignment;
            TextAlignment = AlignmentEnum.LeftTop;
            DrawText(x, y, width + 1, height + 1, text);
            TextAlignment = saved;
        }

        /// <summary>Height of one line of text in the current font.</summary>
        public abstract float GetTextHeight();

        /// <summary>Height of the text (all its lines) in the current font.</summary>
        public abstract float GetTextHeight(string text);

        /// <summary>Width of the text's widest line in the current font.</summary>
        public abstract float GetTextWidth(string text);

        /// <summary>Limits drawing to the rectangle until ResetClip.</summary>
        public abstract void SetClip(float x, float y, float width, float height);

        public abstract void ResetClip();
    }
}
