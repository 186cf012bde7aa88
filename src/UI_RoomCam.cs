/*
 * Turns the room camera sideways while dragging; setCam must be called before the first drag.
 */
using UnityEngine;

public class UI_RoomCam : MonoBehaviour {
    private Camera _roomCam;

    public void setCam(Camera cam)
    {
        _roomCam = cam;
    }
    

    /// <summary>
    /// Shifts the forward vector's x by the drag speed, clamps it to ±RoomCam_Max and re-aims the
    /// camera with world up, leaving the forward's y and z unchanged.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        Vector3 tmpTrans = _roomCam.transform.forward;
        tmpTrans.x += delta.x * Time.deltaTime * INI.RoomCam_Speed;
        if (tmpTrans.x > INI.RoomCam_Max)
            tmpTrans.x = INI.RoomCam_Max;
        else if (tmpTrans.x < -1 * INI.RoomCam_Max)
            tmpTrans.x = -1 * INI.RoomCam_Max;

        _roomCam.transform.rotation = Quaternion.LookRotation(tmpTrans, Vector3.up);

    }
}
