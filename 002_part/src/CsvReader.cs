/*
 * Reads comma-separated text row by row, skipping blank lines, and hands out each row's cells from
 * left to right as strings or ints.
 */
using System.IO;

namespace OTL
{
	/// <summary>
	/// CSVを1行ずつ、セルを左から順に読む
	/// </summary>
	public class CsvReader
	{
		readonly TextReader reader;
		string[] cells = new string[0];
		int index;

		public CsvReader(TextReader reader)
		{
			this.reader = reader;
		}

		// 次の行へ（空行は飛ばす）。終わりなら false
		public bool ReadRow()
		{
			string line;
			do
			{
				line = reader.ReadLine();
				if (line == null) return false;
			} while (line.Trim().Length == 0);

			// Every comma splits a cell and spaces are kept, so "1, 2" gives "1" and " 2".
			// ReadInt32 still parses " 2" as 2.
			cells = line.Split(',');
			index = 0;
			return true;
		}

		// 次のセル。行の終わりを過ぎたら null
		public string ReadString()
		{
			return index < cells.Length ? cells[index++] : null;
		}

		// 空や数値でないセルは defaultValue
		public int ReadInt32(int defaultValue)
		{
			int value;
			return int.TryParse(ReadString(), out value) ? value : defaultValue;
		}
	}
}
