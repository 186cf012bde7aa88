/*
 * Animates a locomotive each frame. The wheel children turn by speed degrees per second, with the
 * left pair and the right pair rotating in opposite local z directions. When a child named "lodL1"
 * exists, six rod children move in step with one shared wheel angle. Start looks up every child by
 * name, so a missing wheel child throws.
 */
using UnityEngine;

public class locomotiveController : MonoBehaviour
{
    public float speed = 500.0f;
    private GameObject[] lods_right = new GameObject[3];
    private GameObject[] lods_left = new GameObject[3];
    private GameObject[] wheels = new GameObject[4];
    /// <summary>
    /// Accumulated wheel angle in degrees. It decreases every frame and keeps every rod in the same
    /// phase.
    /// </summary>
    private float deg;
    /// <summary>
    /// Starting local positions taken in Start. Each frame computes the offset from them again
    /// rather than adding to it, so the rods cannot drift.
    /// </summary>
    private Vector3[] rr = new Vector3[3];
    private Vector3[] ll = new Vector3[3];
    private bool useLod = true;

    // Start is called before the first frame update
    void Start()
    {
        // Only "lodL1" is checked. The other five rod children are expected whenever it exists.
        if(!transform.Find("lodL1"))
        {
            useLod = false;
        }

        if (useLod)
        {
            lods_left[0] = transform.Find("lodL1").gameObject;
            lods_left[1] = transform.Find("lodL2").gameObject;
            lods_left[2] = transform.Find("lodL3").gameObject;

            lods_right[0] = transform.Find("lodR1").gameObject;
            lods_right[1] = transform.Find("lodR2").gameObject;
            lods_right[2] = transform.Find("lodR3").gameObject;

            rr[0] = lods_right[0].transform.localPosition;
            rr[1] = lods_right[1].transform.localPosition;
            rr[2] = lods_right[2].transform.localPosition;

            ll[0] = lods_left[0].transform.localPosition;
            ll[1] = lods_left[1].transform.localPosition;
            ll[2] = lods_left[2].transform.localPosition;
        }

        wheels[0] = transform.Find("wheelL1").gameObject;
        wheels[1] = transform.Find("wheelL2").gameObject;

        wheels[2] = transform.Find("wheelR1").gameObject;
        wheels[3] = transform.Find("wheelR2").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        float rot = speed * Time.deltaTime;
        deg -= rot;

        wheels[0].transform.Rotate(0, 0, -rot);
        wheels[1].transform.Rotate(0, 0, -rot);
        wheels[2].transform.Rotate(0, 0, rot);
        wheels[3].transform.Rotate(0, 0, rot);

        if (useLod)
        { 
            // The first two rods circle with radius 0.3 around a point 0.3 above their start. At
            // deg -90 the offset is (0, 0), and at deg 0 it is (0.3, 0.3). The x tilt swings
            // between 344 and 362 degrees.
            lods_left[0].transform.localPosition = new Vector3(ll[0].x + 0.3f * Mathf.Cos(deg * Mathf.Deg2Rad), ll[0].y + 0.3f + 0.3f * Mathf.Sin(deg * Mathf.Deg2Rad), lods_left[0].transform.localPosition.z);
            lods_left[0].transform.localRotation = Quaternion.Euler(353 + 9 * Mathf.Sin(deg * Mathf.Deg2Rad), 90, 90);

            lods_left[1].transform.localPosition = new Vector3(ll[1].x + 0.3f * Mathf.Cos(deg * Mathf.Deg2Rad), ll[1].y + 0.3f + 0.3f * Mathf.Sin(deg * Mathf.Deg2Rad), lods_left[1].transform.localPosition.z);

            // The third rod moves only along x. Since -0.3 sin(deg - 90) equals 0.3 cos(deg), it
            // follows the x motion of the other rods.
            lods_left[2].transform.localPosition = new Vector3(ll[2].x - 0.3f * Mathf.Sin((deg - 90) * Mathf.Deg2Rad), ll[2].y, lods_left[2].transform.localPosition.z);
                          
            lods_right[0].transform.localPosition = new Vector3(rr[0].x + 0.3f * Mathf.Cos(deg * Mathf.Deg2Rad), rr[0].y + 0.3f + 0.3f * Mathf.Sin(deg * Mathf.Deg2Rad), lods_right[0].transform.localPosition.z);
            lods_right[0].transform.localRotation = Quaternion.Euler(353 + 9 * Mathf.Sin(deg * Mathf.Deg2Rad), 90, 90);

            lods_right[1].transform.localPosition = new Vector3(rr[1].x + 0.3f * Mathf.Cos(deg * Mathf.Deg2Rad), rr[1].y + 0.3f + 0.3f * Mathf.Sin(deg * Mathf.Deg2Rad), lods_right[1].transform.localPosition.z);

            lods_right[2].transform.localPosition = new Vector3(rr[2].x - 0.3f * Mathf.Sin((deg - 90) * Mathf.Deg2Rad), rr[2].y, lods_right[2].transform.localPosition.z);
        }
    }
}
