/*
 * Lazily created singleton that rebuilds pDic, keyed by shop item ID, from the Table/Table_Shop
 * text asset on each Load call. It skips the first two lines and any trimmed line shorter than
 * three characters, then splits each row on commas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table_Shop
{
    static Table_Shop instance;
    public Dictionary<int, ShopData> pDic;

    public static Table_Shop getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new Table_Shop();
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

        pDic = new Dictionary<int, ShopData>();

        string str = (Resources.Load("Table/Table_Shop") as TextAsset).text;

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

            if (str.Length < 3)
                continue;

            int pos = 0;
            string[] tempStrArray = str.Split(',');

            // Columns in order: ID, name, name text ID, Google and Apple product IDs, price and
            // count. No field can contain a comma, since that would shift every later column.
            var id = int.Parse(tempStrArray[pos++]);
            var data = new ShopData();

            data.myID = id;
			data.myName = tempStrArray[pos++];
            data.nameID = int.Parse(tempStrArray[pos++]);
            data.googleID = tempStrArray[pos++];
            data.appleID = tempStrArray[pos++];
            data.price = float.Parse(tempStrArray[pos++]);
			data.count = int.Parse(tempStrArray[pos++]);

            // A repeated ID makes Add throw, leaving pDic holding only the rows before it.
            pDic.Add(id, data);
        }
    }
}
