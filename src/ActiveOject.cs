/*
 * Component whose only method is an empty callback and does nothing.
 */
using UnityEngine;

public class ActiveOject : MonoBehaviour
{
    public void OnAvtived()
    {
    }
}
