/*
 * Draws an editor gizmo at this object's position in _myColor: a sphere of _radius or a cube of
 * _size, depending on _myshape; the other size field is ignored.
 */
using UnityEngine;

public class DrawPoint : MonoBehaviour
{
    public enum Shape
    {
        Sphere,
        Cube,
    };

    public Shape _myshape;
    public Color _myColor;
    public Vector3 _size;
    public float _radius;

    void OnDrawGizmos()
    {
        Gizmos.color = _myColor;

        switch (_myshape)
        {
            case Shape.Sphere:
                Gizmos.DrawSphere(transform.position, _radius);
                break;

            case Shape.Cube:
                Gizmos.DrawCube(transform.position, _size);
                break;
        }
    }
}
