/*
 * Lazily created singleton that rebuilds pDic, keyed by stage ID, from the Table/Table_Stage text
 * asset. Its row format matches the other tables: the first two lines and any short lines are
 * skipped, and fields are separated by commas. After loading, it publishes the row count as
 * INI.Stage_Count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table_Stage
{
    static Table_Stage instance;
    public Dictionary<int, StageData> pDic;

    public static Table_Stage getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new Table_Stage();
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

        pDic = new Dictionary<int, StageData>();

        string str = (Resources.Load("Table/Table_Stage") as TextAsset).text;

        string[] tempLineStr = str.Split('\n');
        ArrayList strArray = new ArrayList();
        foreach (string line in tempLineStr)
        {
            strArray.Add(line);
        }

        for (int i = 2; i < strArray.Count; i++)
        {
            PlayerPrefs.SetInt("a", 1);
            PlayerPrefs.GetInt("a");

            str = (string)strArray[i];
            str = str.Trim();

            if (str.Length < 3)
                continue;

            int pos = 0;
            string[] tempStrArray = str.Split(',');

            var id = int.Parse(tempStrArray[pos++]);
            var data = new StageData();

            data.myID = id;
            // Name and explanation columns are parsed as integers, not kept as text.
            data.myName = int.Parse(tempStrArray[pos++]);
            data.myExplain = int.Parse(tempStrArray[pos++]);

            // The doll column joins integers with underscores, so "101_102_103" becomes {101, 102,
            // 103}; an empty cell splits into one empty string and int.Parse throws.
            var tempStr = tempStrArray[pos++].Split('_');

            int[] dollID = new int[tempStr.Length];

            for (int z = 0; z < dollID.Length; z++)
            {
                dollID[z] = int.Parse(tempStr[z]);
            }

            data.myDolls = dollID;

            data.openRequest = int.Parse(tempStrArray[pos++]);
            data.dollCount = int.Parse(tempStrArray[pos++]);

            pDic.Add(id, data);
        }

        // Code that reads INI.Stage_Count sees 0 until this line has run.
        INI.Stage_Count = pDic.Count;


    }
}
