using System;
using System.Collections.Generic;

namespace OTL
{
	/// <summary>
	/// The header row names the columns; CreateMapper gives each column's setter (null skips the
	/// column), and every further row becomes one record.
	/// </summary>
	public abstract class CsvMapper<T>
	{
		readonly CsvReader reader;

		protected CsvMapper(CsvReader reader)
		{
			this.reader = reader;
		}

		protected abstract T CreateRecord();

		protected abstract Action<T, CsvReader> CreateMapper(string fieldName);

		public List<T> ReadAll()
		{
			List<T> records = new List<T>();
			if (!reader.ReadRow())
			{
				return records;
			}

			// ヘッダー行から列ごとのマッパー
			List<Action<T, CsvReader>> mappers = new List<Action<T, CsvReader>>();
			string fieldName;
			while ((fieldName = reader.ReadString()) != null)
			{
				mappers.Add(CreateMapper(fieldName.Trim()));
			}

			while (reader.ReadRow())
			{
				T record = CreateRecord();
				foreach (Action<T, CsvReader> mapper in mappers)
				{
					if (mapper != null)
					{
						mapper(record, reader);
					}
					else
					{
						reader.ReadString();
					}
				}
				records.Add(record);
			}
			return records;
		}
	}
}
