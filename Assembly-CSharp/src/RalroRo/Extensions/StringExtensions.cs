/*
 * Word-wraps a string, using one builder for finished lines and one for the line being built.
 */
using System.Text;

namespace RalroRo.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Breaks the text into lines of at most width characters, at spaces where it can.
        /// </summary>
        public static string Wrap(this string text, int width)
        {
            var result = new StringBuilder();
            var line = new StringBuilder();

            foreach (var word in text.Split(' '))
            {
                // A word that won't fit after a space closes the current line. With width 10,
                // "hello" plus " world" makes 11, so "world" starts a new line.
                if (line.Length > 0 && line.Length + 1 + word.Length > width)
                {
                    result.Append(line).Append('\n');
                    line.Clear();
                }

                if (line.Length > 0)
                {
                    line.Append(' ');
                }

                line.Append(word);

                // A word longer than width is cut into width-sized pieces, so no output line is
                // longer than width.
                while (line.Length > width)
                {
                    result.Append(line.ToString(0, width)).Append('\n');
                    line.Remove(0, width);
                }
            }

            return result.Append(line).ToString();
        }
    }
}
