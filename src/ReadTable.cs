using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A CSV table from Resources: one array per non-empty line, cells split at commas and trimmed.
/// Rows 0 to 2 are headers; the data starts at row 3.
/// </summary>
public class ReadTable
{
    public string[][] DataArray;

    public ReadTable(string path)
    {
        List<string[]> rows = new List<string[]>();
        foreach (string line in Resources.Load<TextAsset>(path).text.Split('\n'))
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            string[] cells = line.Split(',');
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = cells[i].Trim();
            }
            rows.Add(cells);
        }
        DataArray = rows.ToArray();
    }
}
