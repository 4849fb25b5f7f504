using System.Collections.Generic;

/// <summary>
/// Level table: each data row holds a level name ("chapter_number"), its difficulty (1-3), its
/// pass rate in percent, then one order column per Attribute (the level's place in its chapter,
/// from 1). The lists are indexed by chapter minus firstChapter.
/// </summary>
public class ReadLevelorderTable : ReadTable
{
    public enum Attribute { OrderA, OrderB, OrderC, OrderD }

    public List<Dictionary<int, string>> orderedLevelID = new List<Dictionary<int, string>>();
    public List<Dictionary<string, int>> levelIDOrder = new List<Dictionary<string, int>>();
    public List<Dictionary<string, int>> levelDifficulty = new List<Dictionary<string, int>>();
    public List<Dictionary<string, int>> levelPassRate = new List<Dictionary<string, int>>();
    public Dictionary<int, int> chapterAndLevels = new Dictionary<int, int>();

    public ReadLevelorderTable(string path, Attribute attribute, int firstChapter) : base(path)
    {
        for (int i = 3; i < DataArray.Length; i++)
        {
            string name = DataArray[i][0];
            int chapter = int.Parse(name.Split('_')[0]);
            int index = chapter - firstChapter;
            while (orderedLevelID.Count <= index)
            {
                orderedLevelID.Add(new Dictionary<int, string>());
                levelIDOrder.Add(new Dictionary<string, int>());
                levelDifficulty.Add(new Dictionary<string, int>());
                levelPassRate.Add(new Dictionary<string, int>());
            }
            int order = int.Parse(DataArray[i][3 + (int)attribute]);
            orderedLevelID[index].Add(order, name);
            levelIDOrder[index].Add(name, order);
            levelDifficulty[index].Add(name, int.Parse(DataArray[i][1]));
            levelPassRate[index].Add(name, int.Parse(DataArray[i][2]));
            chapterAndLevels[chapter] = orderedLevelID[index].Count;
        }
    }
}
