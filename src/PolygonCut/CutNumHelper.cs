/*
 * Maps a level's standard cut count to star ratings. GetTotalPiece returns a fixed pair of numbers
 * for standard counts 1 to 3 and null otherwise, and CutNumToStar grades a player's cut count
 * against that standard.
 */
using EasyMessageSystem;

/**
 * 规定的切割次数：星级数
 * 1：3；
 * 2：5 2
 * 3：6 2
 * 小于等于3次切割次数：3星
 * 大于3次切割次数并且小于等于5次：2星
 * 大于5次切割次数：1星
*/

namespace PolygonCut
{
public class CutNumHelper
{

    public CutNumHelper()
    {
    }

    /// <summary>
    /// Each call returns a new two-element array, so callers can change it safely. Any value other
    /// than 1, 2 or 3 gives null, so check for null before indexing.
    /// </summary>
    public static int[] GetTotalPiece(int standardNum)
    {
        switch (standardNum)
        {
            case 1:
                return new int[] { 3,1 };
            case 2:
                return new int[] { 5, 2 };
            case 3:
                return new int[] { 6, 2 };
            default:
                return null;
        }
    }

    /**
    * @param int standardNum 规定的切割次数
    * @param int playerCutNum 玩家使用的切割次数
    * @return int 得到几星
    */
    public static int CutNumToStar(int standardNum, int playerCutNum)
    {
        // Three stars are given for at most the standard count and two for up to two cuts beyond
        // it (up to one beyond for standard 1); anything more gives one. For example, with
        // standard 2, four cuts give 2 and five give 1. Standards other than 1 to 3 reach the
        // final return of 0.
        switch (standardNum)
        {
            case 1:
            {
                if (playerCutNum <= 1)
                {
                    return 3;
                }
                else if (playerCutNum == 2)
                {
                    return 2;
                }
                else if (playerCutNum > 2)
                {
                    return 1;
                }
                break;
            }
            case 2:
            {
                if (playerCutNum <= 2)
                {
                    return 3;
                }
                else if (playerCutNum > 2 && playerCutNum <= 4)
                {
                    return 2;
                }
                else if (playerCutNum > 4)
                {
                    return 1;
                }
                break;
            }
            case 3:
                {
                    if (playerCutNum <= 3)
                    {
                        return 3;
                    }
                    else if (playerCutNum > 3 && playerCutNum <= 5)
                    {
                        return 2;
                    }
                    else if (playerCutNum > 5)
                    {
                        return 1;
                    }
                    break;
                }
        }
        return 0;
    }
}

}
