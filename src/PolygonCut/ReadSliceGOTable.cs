/*
 * Loads a table through ReadTable and maps each name in column 0 to the integer in column 1,
 * counting the entries as levels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PolygonCut
{
    public class ReadSliceGOTable : ReadTable {
        public int totalLevelNum = 0;

        public Dictionary<string, int> standardNum = new Dictionary<string, int>();

        public ReadSliceGOTable(string path):base(path) {
            
            // Rows 0 to 2 are skipped. A repeated name makes Add throw, and so does a non-numeric
            // count in int.Parse.
            for (int i = 3; i < DataArray.GetLength(0); i++) {
                string name = DataArray[i][0];
                int num = int.Parse(DataArray[i][1]);
                standardNum.Add(name, num);
            }

            totalLevelNum = standardNum.Count;
            
        }
    }
}
