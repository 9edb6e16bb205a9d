// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using MelriNo.Graphic;

namespace MelriNo.Wiki.Forms
{
    /// <summary>
    /// Draws simple wiki text, word-wrapped at a width: one paragraph per line, "== Heading =="
    /// (one to three '=') bold and larger, '''bold''' within a line, "* " bullets ("** " deeper),
    /// and an empty line as a gap.
    /// </summary>
    public class WikiDrawerClass
    {
        private const float Margin = 4;

        private readonly string text;
        private readonly int width;

        public WikiDrawerClass(string text, int width)
        {
            this.text = text ?? "";
            this.width = width;
        }

        /// <summary>
        /// Draws the text from the canvas's top left corner and answers the height it took.
        /// </summary>
        public int DrawWikiText(CanvasClass canvas)
        {
            float baseSize = canvas.FontSize;
            bool baseBold = canvas.FontBold;
            uint baseColor = canvas.ForeGroundColor;
            AlignmentEnum baseAlignment = canvas.TextAlignment;

            canvas.ForeGroundColor = 0x000000;
            canvas.TextAlignment = AlignmentEnum.LeftTop;

            float y = Margin;
            try
            {
                string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
                foreach (string rawLine in lines)
                {
                    y = DrawLine(canvas, rawLine.TrimEnd(), y, baseSize);
                }
            }
            finally
            {
                canvas.FontSize = baseSize;
                canvas.FontBold = baseBold;
                canvas.ForeGroundColor = baseColor;
                canvas.TextAlignment = baseAlignment;
            }
            return (int)Math.Ceiling(y + Margin);
        }

        private float DrawLine(CanvasClass canvas, string line, float y, float baseSize)
        {
            canvas.FontSize = baseSize;
            canvas.FontBold = false;

            if (line.Trim().Length == 0)
            {
                return y + canvas.GetTextHeight() / 2;
            }

            int headingLevel = GetHeadingLevel(line);
            if (headingLevel > 0)
            {
                string heading = line.Trim().Substring(headingLevel, line.Trim().Length - 2 * headingLevel).Trim();
                // A gap above every heading but the first line.
                if (y > Margin)
                {
                    y += canvas.GetTextHeight() / 2;
                }
                canvas.FontSize = baseSize * (headingLevel == 1 ? 1.6f : headingLevel == 2 ? 1.35f : 1.15f);
                List<Run> runs = new List<Run> { new Run(heading.Replace("'''", ""), true) };
                y = DrawRuns(canvas, runs, Margin, y);
                return y + 2;
            }

            float left = Margin;
            string content = line;
            int bulletLevel = 0;
            while (bulletLevel < content.Length && content[bulletLevel] == '*')
            {
                bulletLevel++;
            }
            if (bulletLevel > 0 && (bulletLevel == content.Length || content[bulletLevel] == ' '))
            {
                float indent = canvas.GetTextWidth("MM");
                float bulletX = Margin + (bulletLevel - 1) * indent;
                canvas.DrawText(bulletX, y, "\u2022");
                left = bulletX + indent * 0.75f;
                content = content.Substring(bulletLevel).Trim();
            }
            return DrawRuns(canvas, ParseRuns(content), left, y);
        }

        /// <summary>
        /// Lays the runs out word by word from left to the width, and answers the y below them.
        /// </summary>
        private float DrawRuns(CanvasClass canvas, List<Run> runs, float left, float y)
        {
            float available = Math.Max(10, width - Margin - left);
            List<Run> line = new List<Run>();

            foreach (Run run in runs)
            {
                foreach (string word in SplitWords(run.Text))
                {
                    string piece = word;
                    while (piece.Length > 0)
                    {
                        if (MeasureLine(canvas, AppendCopy(line, run.Bold, piece)) <= available)
                        {
                            AddToLine(line, run.Bold, piece);
                            piece = "";
                        }
                        else if (IsBlankLine(line))
                        {
                            // A word wider than the whole line is broken where it must be.
                            canvas.FontBold = run.Bold;
                            int fit = FitCharacters(canvas, piece.TrimEnd(), available);
                            AddToLine(line, run.Bold, piece.Substring(0, fit));
                            piece = piece.Substring(fit);
                            y = FlushLine(canvas, line, left, y);
                        }
                        else
                        {
                            y = FlushLine(canvas, line, left, y);
                            piece = piece.TrimStart();
                        }
                    }
                }
            }
            if (line.Count > 0)
            {
                y = FlushLine(canvas, line, left, y);
            }
            return y;
        }

        private float FlushLine(CanvasClass canvas, List<Run> line, float left, float y)
        {
            float x = left;
            float height = 0;
            foreach (Run run in line)
            {
                canvas.FontBold = run.Bold;
                string textToDraw = run.Text.TrimEnd();
                if (textToDraw.Length > 0)
                {
                    canvas.DrawText(x, y, textToDraw);
                }
                x += Advance(canvas, run.Text);
                height = Math.Max(height, canvas.GetTextHeight());
            }
            if (height == 0)
            {
                height = canvas.GetTextHeight();
            }
            line.Clear();
            return y + height;
        }

        private static float MeasureLine(CanvasClass canvas, List<Run> line)
        {
            bool bold = canvas.FontBold;
            float total = 0;
            for (int i = 0; i < line.Count; i++)
            {
                canvas.FontBold = line[i].Bold;
                // Trailing blanks do not count at the end of a line.
                total += i == line.Count - 1 ? canvas.GetTextWidth(line[i].Text.TrimEnd()) : Advance(canvas, line[i].Text);
            }
            canvas.FontBold = bold;
            return total;
        }

        /// <summary>
        /// How far the text moves the pen, its trailing blanks included and without the padding
        /// that measuring adds around a text.
        /// </summary>
        private static float Advance(CanvasClass canvas, string text)
        {
            return canvas.GetTextWidth(text + "x") - canvas.GetTextWidth("x");
        }

        private static int FitCharacters(CanvasClass canvas, string word, float available)
        {
            int fit = 1;
            while (fit < word.Length && canvas.GetTextWidth(word.Substring(0, fit + 1)) <= available)
            {
                fit++;
            }
            return fit;
        }

        private static bool IsBlankLine(List<Run> line)
        {
            foreach (Run run in line)
            {
                if (run.Text.Trim().Length > 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static List<Run> AppendCopy(List<Run> line, bool bold, string piece)
        {
            List<Run> copy = new List<Run>(line.Count + 1);
            foreach (Run run in line)
            {
                copy.Add(new Run(run.Text, run.Bold));
            }
            AddToLine(copy, bold, piece);
            return copy;
        }

        private static void AddToLine(List<Run> line, bool bold, string piece)
        {
            if (line.Count == 0 && piece.Trim().Length == 0)
            {
                return;
            }
            if (line.Count > 0 && line[line.Count - 1].Bold == bold)
            {
                line[line.Count - 1] = new Run(line[line.Count - 1].Text + piece, bold);
            }
            else
            {
                line.Add(new Run(line.Count == 0 ? piece.TrimStart() : piece, bold));
            }
        }

        /// <summary>
        /// The words of a text, each with the blanks that follow it.
        /// </summary>
        private static IEnumerable<string> SplitWords(string text)
        {
            int start = 0;
            int i = 0;
            while (i < text.Length)
            {
                while (i < text.Length && text[i] != ' ')
                {
                    i++;
                }
                while (i < text.Length && text[i] == ' ')
                {
                    i++;
                }
                yield return text.Substring(start, i - start);
                start = i;
            }
        }

        private static int GetHeadingLevel(string line)
        {
            string trimmed = line.Trim();
            for (int level = 3; level >= 1; level--)
            {
                string marks = new string('=', level);
                if (trimmed.Length > 2 * level && trimmed.StartsWith(marks) && trimmed.EndsWith(marks)
                    && trimmed[level] != '=' && trimmed[trimmed.Length - level - 1] != '=')
                {
                    return level;
                }
            }
            return 0;
        }

        /// <summary>
        /// Splits a line at its ''' marks into normal and bold runs.
        /// </summary>
        private static List<Run> ParseRuns(string line)
        {
            List<Run> runs = new List<Run>();
            string[] parts = line.Split(new[] { "'''" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length > 0)
                {
                    runs.Add(new Run(parts[i], i % 2 == 1));
                }
            }
            return runs;
        }

        private struct Run
        {
            public Run(string text, bool bold)
            {
                Text = text;
                Bold = bold;
            }

            public string Text;
            public bool Bold;
        }
    }
}
