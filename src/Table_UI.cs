/*
 * Lazily created singleton that loads Table/Table_UI into pDic, mapping a text ID to one string
 * per INI.Language member. Text then returns the string for the current language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table_UI
{
    static Table_UI instance;
    public Dictionary<int, string[]> pDic;

    public static Table_UI getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new Table_UI();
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

        pDic = new Dictionary<int, string[]>();

        string str = (Resources.Load("Table/Table_UI") as TextAsset).text;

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

            var id = int.Parse(tempStrArray[pos++]);
            // Row width follows the language enum: with only TW, a row needs an ID plus one text
            // column; a row short of columns throws, and text containing a comma shifts its
            // fields.
            var text = new string[System.Enum.GetNames(typeof(INI.Language)).Length];

            for (int j = 0; j < text.Length; j++)
            {
                text[j] = tempStrArray[pos++];
            }

            pDic.Add(id, text);
        }
    }

    /// <summary>
    /// Returns the column at MainSystem.myLanguage; an ID missing from the table throws
    /// KeyNotFoundException, and pDic is null until Load has run.
    /// </summary>
    public string Text(int id)
    {
        return pDic[id][MainSystem.myLanguage];
    }
}
