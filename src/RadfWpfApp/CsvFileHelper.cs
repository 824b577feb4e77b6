/*
 * Loads a comma-separated file into one column object per header, each holding that column's cell
 * from every non-blank row. Headers shaped NAME(CODE) become NAME and add an empty pair under CODE
 * to the caller's table; headers ending in _alter get flagged.
 */
namespace Spatial.RADF.Desktop
{
	/// <summary>
	/// Reads the parameter database: a UTF-8 CSV file whose first line names the columns
	/// </summary>
	public class CsvFileHelper
	{
		public static System.Collections.Generic.List<TelsarexParaColumn> ParseCsv(string filename, System.Collections.Hashtable paraPairs)
		{
			string[] lines = System.IO.File.ReadAllLines(filename, System.Text.Encoding.UTF8);
			string[] headers = lines[0].Split(',');

			System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length > 0)
					rows.Add(lines[i].Split(','));
			}

			System.Collections.Generic.List<TelsarexParaColumn> columns = new System.Collections.Generic.List<TelsarexParaColumn>();
			for (int col = 0; col < headers.Length; col++)
			{
				TelsarexParaColumn column = new TelsarexParaColumn();
				column._header = headers[col];
				foreach (string[] cells in rows)
				{
					// Short rows are padded with "" so every column keeps one value per row.
					column._value.Add(col < cells.Length ? cells[col] : "");
				}

				// NAME(CODE): the column NAME, filled from the part number's token CODE<digits>
				int codePos = column._header.IndexOf('(');
				if (codePos > 0 && column._header.EndsWith(")"))
				{
					TelsarexParaPair pair = new TelsarexParaPair();
					pair._argument = column._header.Substring(0, codePos);
					foreach (string[] cells in rows)
					{
						pair._value.Add("");
					}
					// For header "Size(SZ)", codePos is 4, so Substring(5, 2) gives key "SZ", and
					// an existing key is overwritten.
					paraPairs[column._header.Substring(codePos + 1, column._header.Length - codePos - 2)] = pair;
					column._header = pair._argument;
				}
				else if (column._header.EndsWith("_alter"))
				{
					column._alter = true;
					// Both fields now refer to the same list.
					column._altervalue = column._value;
				}

				columns.Add(column);
			}

			return columns;
		}
	}
}
