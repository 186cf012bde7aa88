using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void FirstLaunchWritesDefaultsSignsInThroughPluginAndOpens()
    {
        Boot();
        string[] account = File.ReadAllLines(Path.Combine(data, "AccountFile.csv"));
        Assert.Equal("0,20,0,0,_,_", account[2]);
        string[] dolls = File.ReadAllLines(Path.Combine(data, "DollFile.csv"));
        Assert.Equal(Table_Doll.getInstance.pDic.Count + 2, dolls.Length);
        Assert.Equal("0,0,0,False", dolls[2]);
        Assert.True(File.Exists(Path.Combine(data, "SaveFile.csv")));
        Assert.Equal(1, Calls("SetGPGS"));
        Assert.Equal("Sound_0 loop volume 1", Played(0)[0]);
        Assert.Equal(Table_Shop.getInstance.pDic.Values.Select(s => s.googleID), IABManager.getInstance.m_ListProductID);
    }
}
