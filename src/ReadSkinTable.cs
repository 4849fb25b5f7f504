using System.Collections.Generic;

/// <summary>
/// Lottery wheel table: each data row holds a kind ("skin" or "coin"), a skin id or a coin amount,
/// and a grade from 1 to 4. EachGradeCoin is indexed by grade minus 1.
/// </summary>
public class ReadSkinTable : ReadTable
{
    public Dictionary<string, int> SkinGrade = new Dictionary<string, int>();
    public List<float>[] EachGradeCoin = new List<float>[4];

    public ReadSkinTable(string path) : base(path)
    {
        for (int grade = 0; grade < 4; grade++)
        {
            EachGradeCoin[grade] = new List<float>();
        }
        for (int i = 3; i < DataArray.Length; i++)
        {
            int grade = int.Parse(DataArray[i][2]);
            if (DataArray[i][0] == "coin")
            {
                EachGradeCoin[grade - 1].Add(float.Parse(DataArray[i][1]));
            }
            else
            {
                SkinGrade.Add(DataArray[i][1], grade);
            }
        }
    }
}
