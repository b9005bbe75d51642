/*
 * Pins this object to a point on snapObject's renderer bounds and stretches it to their width.
 */
using UnityEngine;

public class SnapToObjectBounds : MonoBehaviour
{
    public Transform snapObject;
    public Vector2 positionOffset;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Runs in LateUpdate so it uses snapObject's position after that frame's Update moves.
    /// </summary>
    void LateUpdate()
    {
        Vector3 newPos = snapObject.position;
        // positionOffset is in half-extent units, e.g. (1, 0) puts it at the right edge's centre,
        // rotated 90 degrees.
        newPos.x += snapObject.renderer.bounds.extents.x * positionOffset.x;
        newPos.y += snapObject.renderer.bounds.extents.y * positionOffset.y;
        transform.position = newPos;

        transform.localRotation = Quaternion.Euler(0, 0, 90 * positionOffset.x);
        transform.localScale = new Vector3(snapObject.renderer.bounds.size.x, 1f, 2f);
    }
}
