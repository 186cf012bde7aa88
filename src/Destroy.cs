/*
 * Destroys its own GameObject time seconds after Start.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{

    public float time;
    void Start ()
    {
        Destroy(this.gameObject, time);
    }
}
