// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MelriNo.Graphic.Forms
{
    /// <summary>
    /// A canvas that draws with a System.Drawing.Graphics, e.g. the one of a Paint event. It is
    /// valid only as long as that Graphics is.
    /// </summary>
    public class FormsCanvasClass : CanvasClass
    {
        // Coordinates beyond this are clamped, because GDI+ fails on huge values.
        private const float CoordinateLimit = 1e6f;

        private readonly Graphics graphics;
        private readonly Font baseFont;
        private readonly Size size;
        private readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        public FormsCanvasClass(Graphics graphics, Font font, Size size)
        {
            this.graphics = graphics;
            this.baseFont = font ?? SystemFonts.DefaultFont;
            this.size = size;
            FontSize = baseFont.SizeInPoints;
            FontBold = baseFont.Bold;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
        }

        public override float Width
        {
            get { return size.Width; }
        }

        public override float Height
        {
            get { return size.Height; }
        }

        public override void Clear()
        {
            graphics.Clear(ToColor(BackGroundColor));
        }

        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            if (IsBad(x1) || IsBad(y1) || IsBad(x2) || IsBad(y2))
            {
                return;
            }
            using (Pen pen = CreatePen())
            {
                graphics.DrawLine(pen, Clamp(x1), Clamp(y1), Clamp(x2), Clamp(y2));
            }
        }

        public override void DrawPolyline(float[] x, float[] y)
        {
            int count = Math.Min(x.Length, y.Length);
            List<PointF> run = new List<PointF>();
            using (Pen pen = CreatePen())
            {
                pen.LineJoin = LineJoin.Round;
                for (int i = 0; i <= count; i++)
                {
                    if (i < count && !IsBad(x[i]) && !IsBad(y[i]))
                    {
                        run.Add(new PointF(Clamp(x[i]), Clamp(y[i])));
                        continue;
                    }
                    // End of the data or a gap: draw the run collected so far.
                    if (run.Count > 1)
                    {
                        graphics.DrawLines(pen, run.ToArray());
                    }
                    run.Clear();
                }
            }
        }

        public override void DrawRectangle(float x, float y, float width, float height)
        {
            RectangleF rect = Normalize(x, y, width, height);
            using (Pen pen = CreatePen())
            {
                graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public override void DrawFilledRectangle(float x, float y, float width, float height)
        {
            RectangleF rect = Normalize(x, y, width, height);
            using (Brush brush = new SolidBrush(ToColor(ForeGroundColor)))
            {
                graphics.FillRectangle(brush, rect);
            }
        }

        public override void DrawImage(Image image, float x, float y, float width, float height)
        {
            if (image != null)
            {
                graphics.DrawImage(image, Normalize(x, y, width, height));
            }
        }

        public override void DrawText(float x, float y, float width, float height, string text)
        {
            if (string.IsNullOrEmpty(text) || width <= 0 || height <= 0)
            {
                return;
            }
            using (StringFormat format = CreateFormat(TextAlignment))
            using (Brush brush = new SolidBrush(ToColor(ForeGroundColor)))
            {
                graphics.DrawString(text, CurrentFont, brush, Normalize(x, y, width, height), format);
            }
        }

        public override float GetTextHeight()
        {
            return (float)Math.Ceiling(CurrentFont.GetHeight(graphics));
        }

        public override float GetTextHeight(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return GetTextHeight();
            }
            using (StringFormat format = CreateFormat(AlignmentEnum.LeftTop))
            {
                return (float)Math.Ceiling(graphics.MeasureString(text, CurrentFont, new PointF(0, 0), format).Height);
            }
        }

        public override float GetTextWidth(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            using (StringFormat format = CreateFormat(AlignmentEnum.LeftTop))
            {
                return (float)Math.Ceiling(graphics.MeasureString(text, CurrentFont, new PointF(0, 0), format).Width);
            }
        }

        public override void SetClip(float x, float y, float width, float height)
        {
            graphics.SetClip(Normalize(x, y, width, height));
        }

        public override void ResetClip()
        {
            graphics.ResetClip();
        }

        private Font CurrentFont
        {
            get
            {
                float sizeInPoints = FontSize > 0 ? FontSize : baseFont.SizeInPoints;
                FontStyle style = FontBold ? FontStyle.Bold : FontStyle.Regular;
                if (Math.Abs(sizeInPoints - baseFont.SizeInPoints) < 0.01f && style == baseFont.Style)
                {
                    return baseFont;
                }
                string key = sizeInPoints.ToString("R") + "|" + style;
                Font font;
                if (!fonts.TryGetValue(key, out font))
                {
                    font = new Font(baseFont.FontFamily, sizeInPoints, style, GraphicsUnit.Point);
                    fonts[key] = font;
                }
                return font;
            }
        }

        private Pen CreatePen()
        {
            return new Pen(ToColor(ForeGroundColor), LineWidth > 0 ? LineWidth : 1);
        }

        private static StringFormat CreateFormat(AlignmentEnum alignment)
        {
            StringFormat format = new StringFormat(StringFormat.GenericDefault);
            format.Trimming = StringTrimming.None;

            if ((alignment & AlignmentEnum.RightEvenBorder) != 0)
            {
                format.Alignment = StringAlignment.Far;
            }
            else if ((alignment & AlignmentEnum.LeftEvenBorder) != 0)
            {
                format.Alignment = StringAlignment.Near;
            }
            else if ((alignment & AlignmentEnum.Center) != 0)
            {
                format.Alignment = StringAlignment.Center;
            }
            else if ((alignment & AlignmentEnum.Right) != 0)
            {
                format.Alignment = StringAlignment.Far;
            }
            else
            {
                format.Alignment = StringAlignment.Near;
            }

            if ((alignment & AlignmentEnum.Middle) != 0)
            {
                format.LineAlignment = StringAlignment.Center;
            }
            else if ((alignment & AlignmentEnum.Bottom) != 0)
            {
                format.LineAlignment = StringAlignment.Far;
            }
            else
            {
                format.LineAlignment = StringAlignment.Near;
            }

            if ((alignment & AlignmentEnum.WordWrap) == 0)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            return format;
        }

        private static Color ToColor(uint color)
        {
            int alpha = (int)(color >> 24);
            if (alpha == 0)
            {
                alpha = 255;
            }
            return Color.FromArgb(alpha, (int)((color >> 16) & 0xFF), (int)((color >> 8) & 0xFF), (int)(color & 0xFF));
        }

        private static bool IsBad(float value)
        {
            return float.IsNaN(value) || float.IsInfinity(value);
        }

        private static float Clamp(float value)
        {
            return Math.Max(-CoordinateLimit, Math.Min(CoordinateLimit, value));
        }

        private static RectangleF Normalize(float x, float y, float width, float height)
        {
            if (width < 0)
            {
                x += width;
                width = -width;
            }
            if (height < 0)
            {
                y += height;
                height = -height;
            }
            return new RectangleF(Clamp(x), Clamp(y), Math.Min(width, 2 * CoordinateLimit), Math.Min(height, 2 * CoordinateLimit));
        }
    }
}
