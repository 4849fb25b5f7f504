using System.Collections.Generic;

/// <summary>
/// Coins and unlocked skins, saved in CustomPlayerPrefs. The skins of each chapter come from the
/// shop table; the first one is worn until another skin of that chapter is unlocked.
/// </summary>
public class SkinShopDataManager
{
    public static readonly SkinShopDataManager Instance = new SkinShopDataManager();

    ReadShopTable shopTable;

    public int GetTotalCoin()
    {
        return CustomPlayerPrefs.GetInt("TotalCoin", 0);
    }

    public void AddCoin(int count)
    {
        CustomPlayerPrefs.SetInt("TotalCoin", GetTotalCoin() + count);
    }

    public void ConsumeCoin(int count)
    {
        CustomPlayerPrefs.SetInt("TotalCoin", GetTotalCoin() - count);
    }

    public bool IsSkinUnlock(string skinId)
    {
        return CustomPlayerPrefs.GetInt("SkinUnlock_" + skinId, 0) == 1;
    }

    public void UnlockSkin(string skinId)
    {
        CustomPlayerPrefs.SetInt("SkinUnlock_" + skinId, 1);
    }

    /// <summary>
    /// The last unlocked skin of the chapter in shop order, else its first skin; null for a chapter
    /// the shop has no skins for.
    /// </summary>
    public string GetChapterSkinID(int chapter)
    {
        if (shopTable == null)
        {
            shopTable = new ReadShopTable("line_physics/CSV/shop");
        }
        if (chapter < 1 || chapter > shopTable.EachChapterSkinID.Count)
        {
            return null;
        }
        Dictionary<int, string> skins = shopTable.EachChapterSkinID[chapter - 1];
        string skinId = skins[1];
        for (int i = 2; i <= skins.Count; i++)
        {
            if (IsSkinUnlock(skins[i]))
            {
                skinId = skins[i];
            }
        }
        return skinId;
    }
}
