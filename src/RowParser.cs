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
			FieldInfo[] fields = GetFields(typeof(T));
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
						fields[i].SetValue(row, Convert(cell, fields[i].FieldType));
				}
				list.Add(row);
			}
			return list;
		}

		/// <summary>
		/// Public instance fields in declaration order (metadata order), base class fields first.
		/// </summary>
		public static FieldInfo[] GetFields(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance)
				.OrderBy(f => Depth(f.DeclaringType))
				.ThenBy(f => f.MetadataToken)
				.ToArray();
		}

		private static int Depth(Type type)
		{
			int depth = 0;
			for (Type t = type.BaseType; t != null; t = t.BaseType)
				depth++;
			return depth;
		}

		public static object Convert(string cell, Type type)
		{
			if (type == typeof(string))
				return cell;
			if (type == typeof(int))
				return (int)double.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (type == typeof(float))
				return float.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (type == typeof(double))
				return double.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (type == typeof(long))
				return long.Parse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture);
			if (type == typeof(bool))
				return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (type.IsEnum)
				return Enum.Parse(type, cell, true);
			return System.Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
		}
	}
}
