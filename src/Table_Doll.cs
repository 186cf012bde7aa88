/*
 * Lazily created singleton that rebuilds pDic, a map from doll ID to DollData, from the
 * Table/Table_Doll text asset on each Load call. Lines are split on newlines. The first two lines
 * are skipped, and each remaining row is split on commas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table_Doll
{
    static Table_Doll instance;
    public Dictionary<int, DollData> pDic;

    public static Table_Doll getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new Table_Doll();
            }
            return instance;
        }
    }

    public void Load()
    {
        if (pDic != null)
        {
            pDic.Clear();
            pDic = null;
        }

        pDic = new Dictionary<int, DollData>();

        // If the asset is missing, the cast yields null and reading text throws.
        string str = (Resources.Load("Table/Table_Doll") as TextAsset).text;

        string[] tempLineStr = str.Split('\n');
        ArrayList strArray = new ArrayList();
        foreach (string line in tempLineStr)
        {
            strArray.Add(line);
        }

        for (int i = 2; i < strArray.Count; i++)
        {
            str = (string)strArray[i];
            str = str.Trim();

            // Trimmed lines under three characters, such as blank ones, are skipped.
            if (str.Length < 3)
                continue;

            int pos = 0;
            string[] tempStrArray = str.Split(',');

            // Columns in order: ID, prefab, room position, NeedTrans; non-numeric values or too
            // few columns throw, and a repeated ID makes Add throw.
            var id = int.Parse(tempStrArray[pos++]);
            var data = new DollData();

            data.myID = id;
            data.prefabPos = tempStrArray[pos++];
            // Integer division keeps the hundreds, so ID 305 gives grade 3.
            data.myGrade = id / 100;

            data.myRoomPos = int.Parse(tempStrArray[pos++]);
            data.NeedTrans = int.Parse(tempStrArray[pos++]);

            pDic.Add(id, data);
        }
    }
}
