using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace WordTree
{
    /// <summary>
    /// Index of the opened text: for every word, ignoring case as CaseInSensitiveEqualityComparer
    /// does, the places where it stands. Punctuation such as "." is a word here too.
    /// </summary>
    public class Register
    {
        private string[] words;
        private Dictionary<string, List<int>> positions;
        /// <summary>
        /// The index entries, most frequent first; words of equal count keep text order.
        /// </summary>
        private List<KeyValuePair<string, List<int>>> topWords;

        public Register(string[] _words)
        {
            words = _words;
            positions = new Dictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < words.Length; i++)
            {
                List<int> list;
                if (!positions.TryGetValue(words[i], out list)) positions[words[i]] = list = new List<int>();
                list.Add(i);
            }
            topWords = positions.OrderByDescending(entry => entry.Value.Count).ToList();
        }

        /// <summary>
        /// One entry for each place where searchWords stand one after the other, in text order.
        /// The entry runs from that place to the next "." at or after the last search word (or to
        /// the end of the text), joined with single spaces.
        /// </summary>
        public LinkedList<string> search(string[] searchWords)
        {
            LinkedList<string> result = new LinkedList<string>();
            List<int> starts;
            if (!positions.TryGetValue(searchWords[0], out starts)) return result;
            foreach (int start in starts)
            {
                int i = 1;
                while (i < searchWords.Length && start + i < words.Length && CaseInSensitiveEqualityComparer.EqualsStatic(words[start + i], searchWords[i])) i++;
                if (i < searchWords.Length) continue;

                int end = start + searchWords.Length - 1;
                while (end < words.Length - 1 && words[end] != ".") end++;
                result.AddLast(String.Join(" ", words, start, end - start + 1));
            }
            return result;
        }

        /// <summary>
        /// Draws "word (count)" lines, most frequent first, top to bottom and then in further
        /// columns to the right, as many as fit in width x height.
        /// </summary>
        public void renderTopWords(Graphics g, int width, int height)
        {
            Font f = new Font(WordTree.font.FontFamily, 10.0f);
            float x = 0, y = 0, columnWidth = 0;
            foreach (var entry in topWords)
            {
                string line = entry.Key + " (" + entry.Value.Count + ")";
                SizeF size = g.MeasureString(line, f);
                if (y + size.Height > height)
                {
                    x += columnWidth;
                    y = 0;
                    columnWidth = 0;
                }
                if (x + size.Width > width) break;
                g.DrawString(line, f, WordTree.brush, x, y);
                y += size.Height;
                columnWidth = Math.Max(columnWidth, size.Width);
            }
        }
    }
}
