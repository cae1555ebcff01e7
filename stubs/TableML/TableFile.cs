// Small replacement of TableML, the settings-table reader: a table file is plain UTF-8 text, tab-separated,
// its first line the column names, then one line a row (blank lines are skipped; a newline inside a cell
// is written as \n). The generated settings classes read the cells by position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace TableML
{
    public class TableFile : IDisposable, IEnumerable<TableFileRow>
    {
        readonly List<TableFileRow> rows = new List<TableFileRow>();

        /// <summary>Each content is a whole table (column names, then rows); their rows are read one after another.</summary>
        public static TableFile LoadFromString(params string[] contents)
        {
            var file = new TableFile();
            foreach (string content in contents)
            {
                string[] lines = content.Split('\n');
                for (int i = 1; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd('\r');
                    if (line.Length > 0) file.rows.Add(new TableFileRow(line.Split('\t')));
                }
            }
            return file;
        }

        public void Dispose() { }

        public IEnumerator<TableFileRow> GetEnumerator() { return rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class TableFileRow : TableRowFieldParser
    {
        public string[] Values { get; private set; }

        internal TableFileRow(string[] values) { Values = values; }
    }

    /// <summary>
    /// Cell parsers. The generated rows call them unqualified, from their static methods too (the static
    /// forms), and through a row or a parser (the instance forms); C# picks the static ones without a
    /// receiver and the instance ones with one. An empty cell gives the default, else 0 or "".
    /// </summary>
    public class TableRowFieldParser
    {
        public static int Get_int(string value, string defaultValue = "") { return int.Parse(Cell(value, defaultValue, "0"), CultureInfo.InvariantCulture); }
        public static long Get_long(string value, string defaultValue = "") { return long.Parse(Cell(value, defaultValue, "0"), CultureInfo.InvariantCulture); }
        public static float Get_float(string value, string defaultValue = "") { return float.Parse(Cell(value, defaultValue, "0"), CultureInfo.InvariantCulture); }
        public static string Get_string(string value, string defaultValue = "") { return Cell(value, defaultValue, "").Replace("\\n", "\n"); }

        public int Get_int(string value) { return Get_int(value, ""); }
        public int Get_int(string value, object defaultValue) { return Get_int(value, (string)defaultValue); }
        public long Get_long(string value) { return Get_long(value, ""); }
        public long Get_long(string value, object defaultValue) { return Get_long(value, (string)defaultValue); }
        public float Get_float(string value) { return Get_float(value, ""); }
        public float Get_float(string value, object defaultValue) { return Get_float(value, (string)defaultValue); }
        public string Get_string(string value) { return Get_string(value, ""); }
        public string Get_string(string value, object defaultValue) { return Get_string(value, (string)defaultValue); }

        static string Cell(string value, string defaultValue, string empty)
        {
            if (!string.IsNullOrEmpty(value)) return value;
            return string.IsNullOrEmpty(defaultValue) ? empty : defaultValue;
        }
    }
}
