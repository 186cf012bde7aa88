using UnityEngine;

/// <summary>
/// Table_UI text ids of the lobby's stage info labels.
/// </summary>
public class LobbyTextKey
{
    public const int _000 = 10;
    public const int _001 = 11;
}
