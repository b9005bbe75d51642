/*
 * On each Fire1 press, moves this object to the mouse's world position, then sets its z to 0.
 */
using UnityEngine;

[System.Serializable]
public class movemouse : MonoBehaviour
{
    public Vector3 offset;
    public Vector3 screenPoint;

    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        if (Input.GetButtonDown("Fire1")) {
            // screenPoint.z sets how far from the camera the mouse point is projected.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }

    public virtual void Main() { }
}
