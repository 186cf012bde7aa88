using UnityEngine;

/// <summary>
/// One doll row of Table_Doll.
/// </summary>
public class DollData
{
    public int myID;
    public string prefabPos;
    public int myGrade;
    public int myRoomPos;
    public int NeedTrans;
}
