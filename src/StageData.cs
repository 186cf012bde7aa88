using UnityEngine;

/// <summary>
/// One stage row of Table_Stage.
/// </summary>
public class StageData
{
    public int myID;
    public int myName;
    public int myExplain;
    public int[] myDolls;
    public int openRequest;
    public int dollCount;
}
