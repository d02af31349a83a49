/*
 * Stores named values as strings and turns the whole set to and from text. Each add overload
 * converts its value to invariant text and stores it under a name, replacing any earlier entry of
 * that name. corpusOut writes every entry, and corpusIn parses such text back into the same
 * dictionary. The read methods then parse single values by name and index, so the reader must ask
 * for the type that was written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Engine
{
    /// <summary>
    /// Named values kept as plain text: a line with the entry count, then one line per entry,
    /// the name followed by its values separated by spaces. Numbers are written in the
    /// invariant culture, doubles with all 17 digits, so every value reads back exactly.
    /// </summary>
    public class CorpusLowLevel
    {
        /// <summary>
        /// Maps each name to its values, still held as text; a name has one entry, so a later add
        /// or corpusIn line of the same name replaces the earlier values.
        /// </summary>
        Dictionary<string, string[]> m_entries;

        public CorpusLowLevel()
        {
            m_entries = new Dictionary<string, string[]>();
        }

        void set(string name, params string[] values)
        {
            m_entries[name] = values;
        }

        public void add(string name, int value)
        {
            set(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void add(string name, long value)
        {
            set(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void add(string name, double value)
        {
            set(name, value.ToString("G17", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// An empty array writes the name alone on its line, which corpusIn reads back as zero
        /// values, so getLength returns 0.
        /// </summary>
        public void add(string name, int[] values)
        {
            set(name, Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// readBool treats any text other than 1 as false.
        /// </summary>
        public void add(string name, bool[] values)
        {
            set(name, Array.ConvertAll(values, v => v ? "1" : "0"));
        }

        public string corpusOut()
        {
            StringBuilder sb = new StringBuilder();
            // The count comes first so corpusIn knows how many lines belong to this corpus, which
            // lets several corpora follow one another in one text.
            sb.Append(m_entries.Count).Append('\n');
            foreach (KeyValuePair<string, string[]> entry in m_entries)
            {
                sb.Append(entry.Key);
                foreach (string value in entry.Value)
                {
                    // Values are joined by single spaces, so neither a name nor a value may hold a
                    // space or newline, or it would read back as separate pieces.
                    sb.Append(' ').Append(value);
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads one corpus written by corpusOut, starting at pos, and leaves pos just past it.
        /// </summary>
        public void corpusIn(string text, ref int pos)
        {
            int count = int.Parse(readLine(text, ref pos), CultureInfo.InvariantCulture);
            for (int i = 0; i < count; i++)
            {
                // Empty pieces are dropped, so repeated spaces are harmless; the first piece is
                // the name and the rest are its values. Example: "score 3 7" gives the name score
                // and the values {3, 7}.
                string[] parts = readLine(text, ref pos).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] values = new string[parts.Length - 1];
                Array.Copy(parts, 1, values, 0, values.Length);
                set(parts[0], values);
            }
        }

        static string readLine(string text, ref int pos)
        {
            // Example: with text "2\na 1\n" and pos 0, the newline is found at 1, so "2" is
            // returned and pos moves to 2. A last line without a newline runs to the end and
            // leaves pos at text.Length.
            int end = text.IndexOf('\n', pos);
            if (end == -1)
            {
                end = text.Length;
            }
            string line = text.Substring(pos, end - pos);
            pos = Math.Min(end + 1, text.Length);
            return line;
        }

        public long readLong(string name)
        {
            // Reads only the first value; a name never added throws KeyNotFoundException from the
            // dictionary.
            return long.Parse(m_entries[name][0], CultureInfo.InvariantCulture);
        }

        public double readDouble(string name)
        {
            return double.Parse(m_entries[name][0], CultureInfo.InvariantCulture);
        }

        public int readInt(string name, int index)
        {
            return int.Parse(m_entries[name][index], CultureInfo.InvariantCulture);
        }

        public bool readBool(string name, int index)
        {
            return m_entries[name][index] == "1";
        }

        public int getLength(string name)
        {
            return m_entries[name].Length;
        }
    } // CorpusLowLevel
} // namespace
