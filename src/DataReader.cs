using System.Collections.Generic;
using UnityEngine;
using StatisticsTable;

/// <summary>
/// Loads a data table from the TextAsset ResPath.CSV + name (rows of the form "*,field1,field2,...",
/// as LevelSet.ToString writes them). A missing table gives an empty list.
/// </summary>
public static class DataReader
{
	public static List<T> LoadImportData<T>(string name) where T : new()
	{
		TextAsset asset = Resources.Load<TextAsset>(ResPath.CSV + name);
		if (asset == null)
		{
			Debug.LogWarning("DataReader: table not found: " + ResPath.CSV + name);
			return new List<T>();
		}
		return RowParser.Parse<T>(asset.text);
	}
}
