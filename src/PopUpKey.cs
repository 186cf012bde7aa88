using UnityEngine;

/// <summary>
/// Table_UI text ids of the popups.
/// </summary>
public class PopUpKey
{
    public const int Title_Gift = 302;
    public const int Question = 304;
    public const int Complete = 305;
    public const int Error = 306;
}
