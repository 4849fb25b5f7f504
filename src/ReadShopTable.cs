using System.Collections.Generic;

/// <summary>
/// Shop table: each data row holds a skin id and its chapter, in shop order. EachChapterSkinID is
/// indexed by chapter minus 1 and keyed by the skin's place in its chapter, from 1.
/// </summary>
public class ReadShopTable : ReadTable
{
    public List<Dictionary<int, string>> EachChapterSkinID = new List<Dictionary<int, string>>();
    public Dictionary<string, int> SkinChapter = new Dictionary<string, int>();

    public ReadShopTable(string path) : base(path)
    {
        for (int i = 3; i < DataArray.Length; i++)
        {
            string skinID = DataArray[i][0];
            int chapter = int.Parse(DataArray[i][1]);
            while (EachChapterSkinID.Count < chapter)
            {
                EachChapterSkinID.Add(new Dictionary<int, string>());
            }
            Dictionary<int, string> skins = EachChapterSkinID[chapter - 1];
            skins.Add(skins.Count + 1, skinID);
            SkinChapter.Add(skinID, chapter);
        }
    }
}
