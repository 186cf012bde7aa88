/*
 * Keeps a grid of pickup notices. Each caught doll adds an "X1" entry with its group sprite, and
 * the entry's fade tween removes it when the fade finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GetDoll : MonoBehaviour {
    private List<GameObject> _dollQueue;
    private GameObject _prefab;
    private UIGrid _myGrid;
    private int _num;

    
    private void Awake()
    {
        _dollQueue = new List<GameObject>();
        _prefab = Resources.Load(INI.p_GetDoll) as GameObject;
        _myGrid = GetComponent<UIGrid>();
    }

    public void GetDoll(int ID)
    {
        Debug.Log(ID);
        GameObject newObj = Instantiate<GameObject>(_prefab, transform);
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;
        // _num only grows, so each entry name stays unique.
        newObj.name = "GetDoll_" + _num++;
        UILabel label = newObj.GetComponentInChildren<UILabel>();
        label.text = "X1";
        UISprite changeSprite = newObj.GetComponent<UISprite>();
        // Integer division groups IDs by hundreds: ID 105 gives 105 / 100 + 1 = 2, so the sprite
        // is ImgName_Doll + "2_00".
        changeSprite.spriteName = INI.ImgName_Doll + (ID / 100 + 1) + "_00";
        changeSprite.MakePixelPerfect();
        string[] _myStr = {"EndUI"};
        newObj.GetComponent<TweenAlpha>().onFinished = Utillity.getEvent(this, _myStr, newObj);
        _dollQueue.Add(newObj);

        _myGrid.Reposition();
    }

    public void EndUI(GameObject obj)
    {
        _dollQueue.Remove(obj);
        // Detaching first keeps Reposition from laying out the entry, since Destroy only takes
        // effect at the end of the frame.
        obj.transform.parent = null;
        Destroy(obj);

        _myGrid.Reposition();

    }
}
