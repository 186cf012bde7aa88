/*
 * Exit trigger of the machine. A doll entering it is counted once by serial, recorded as won,
 * added to the pickup list, shown in a result popup and destroyed. A gold item entering it is
 * destroyed and reported to the Android plugin.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExitCheck : MonoBehaviour
{
    UI_GetDoll _getDoll;
    List<int> _dollNums;

    // Use this for initialization
    void Start()
    {
        Debug.Log(MainSystem.GameUIRoot);
        _getDoll = MainSystem.GameUIRoot.transform.Find("Info/GetDollPos").GetComponent<UI_GetDoll>();
        _dollNums = new List<int>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(INI.s_DollLayer))
        {
            if (other.gameObject.tag.Contains("Doll"))
            {
                // Doll names come from Manager_Game.DropDoll as the prefab name plus "_" plus a
                // serial. A name such as "Doll_105_2" therefore gives ID 105 and serial 2.
                string[] nameParts = other.gameObject.name.Split('_');
                int ID = int.Parse(nameParts[1]);
                int serial = int.Parse(nameParts[2]);

                // The serial list keeps a doll from being counted twice if several of its
                // colliders enter before it is destroyed.
                if (!_dollNums.Contains(serial))
                {
                    _dollNums.Add(serial);
                    Utillity.GetDoll(ID);
                    _getDoll.GetDoll(ID);

                    (Instantiate(Resources.Load(INI.p_ResultUI)) as GameObject).GetComponent<UI_Result>().Result(true);
                    Manager_Game.getInstance._resultPopup = true;

                    Destroy(other.gameObject);
                    Debug.Log("Doll Count : " + MainSystem.dollCount);

                    // dollCount is the number of dolls left in the machine, and the finish sound
                    // plays when it reaches zero.
                    MainSystem.dollCount--;

                    if (MainSystem.dollCount <= 0)
                    {
                        SoundManager.getInstance.PlayFx(INI.FxSoundType.Finish);
                    }
                }
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer(INI.s_ItemLayer))
        {
            Debug.Log("Gold Item");
            Destroy(other.gameObject);
            AndroidPluginManager.GetInstance().getGoldItem();
            SoundManager.getInstance.PlayFx(INI.FxSoundType.Gold);
        }
    }
}
