using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace StatisticsTable
{
	/// <summary>
	/// Reads table text: each line starting with * is one record, comma separated, the * being the
	/// first field; the other fields fill the public instance fields of T in declaration order.
	/// Other lines (headers, notes, blanks) are skipped. Missing or empty fields keep their defaults.
	/// </summary>
	public static class RowParser
	{
		public const char ROW_MARK = '*';

		public static List<T> Parse<T>(string text) where T : new()
		{
			List<T> list = new List<T>();
			if (string.IsNullOrEmpty(text))
				return list;
			// Metadata order is declaration order.
			FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)
				.OrderBy(f => f.MetadataToken).ToArray();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] != ROW_MARK)
					continue;
				string[] cells = line.Split(',');
				T row = new T();
				for (int i = 0; i < fields.Length && i + 1 < cells.Length; i++)
				{
					string cell = cells[i + 1].Trim();
					if (cell.Length > 0)
						fields[i].SetValue(row, Convert.ChangeType(cell, fields[i].FieldType, CultureInfo.InvariantCulture));
				}
				list.Add(row);
			}
			return list;
		}
	}
}
