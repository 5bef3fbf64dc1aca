// Stand-in for the ReadWriteCsv library: CSV rows read from and written to a stream, with cells
// quoted where they hold a comma, a quote or a line break, and quotes doubled inside them.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReadWriteCsv
{
    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(Stream stream) : base(stream, new UTF8Encoding(false))
        {
        }

        public void WriteRow(List<string> row)
        {
            var cells = new List<string>();
            foreach (string cell in row)
            {
                string value = cell ?? string.Empty;
                if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                    value = "\"" + value.Replace("\"", "\"\"") + "\"";
                cells.Add(value);
            }
            WriteLine(string.Join(",", cells));
        }

        public void WriteAll(List<List<string>> rows)
        {
            foreach (var row in rows)
                WriteRow(row);
            Flush();
        }
    }

    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(Stream stream) : base(stream, Encoding.UTF8)
        {
        }

        /// <summary>
        /// Reads one row; false at the end of the stream.
        /// </summary>
        public bool ReadRow(List<string> row)
        {
            row.Clear();
            int c = Read();
            if (c < 0)
                return false;
            var cell = new StringBuilder();
            bool quoted = false;
            for (; c >= 0; c = Read())
            {
                char ch = (char)c;
                if (quoted)
                {
                    if (ch != '"')
                        cell.Append(ch);
                    else if (Peek() == '"')
                        cell.Append((char)Read());
                    else
                        quoted = false;
                }
                else if (ch == '"')
                    quoted = true;
                else if (ch == ',')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (ch == '\n')
                    break;
                else if (ch != '\r')
                    cell.Append(ch);
            }
            row.Add(cell.ToString());
            return true;
        }

        public List<List<string>> ReadAll()
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            while (ReadRow(row))
            {
                rows.Add(row);
                row = new List<string>();
            }
            return rows;
        }
    }
}
