/*
 * Plain data holder for a player account: three int-keyed dictionaries, nickname and ID strings
 * that default to "_", four integer counters, and an array that stays null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class cAccount
{
    public Dictionary<int, bool> isDollPresent = new Dictionary<int, bool>();
    public Dictionary<int, int> dollCount = new Dictionary<int, int>();
    public Dictionary<int, int> dollTotalCount = new Dictionary<int, int>();
    public string userNick = "_";
    public string userID = "_";
    public int curOpen;
    public int craneCoin;
    public int craneMedal;
    public int cranePoint;
    public int[] stageDollCount;
}
