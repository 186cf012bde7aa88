using UnityEngine;

public class UI_PresentPopup : IPopupBasic
    , IUIBasic
{
    // Use this for initialization
    void Start ()
    {
        // Setup comes from IPopupBasic.Init with the gift title key.
        Init(PopUpKey.Title_Gift);
    }
}
