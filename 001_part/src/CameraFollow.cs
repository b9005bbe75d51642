/*
 * Each frame eases this object toward the target's position, keeping both points at z = -10.
 */
using UnityEngine;

[System.Serializable]
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    private Vector3 targetHelp;
    private Vector3 camTransform;
    public float camSpeed;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        targetHelp = target.position;
        targetHelp.z = -10;
        camTransform = transform.position;
        camTransform.z = -10;
        // Each frame covers deltaTime*camSpeed of the remaining gap, e.g. 0.02*5 = 0.1 of it.
        transform.position = Vector3.Lerp(camTransform, targetHelp, Time.deltaTime * camSpeed);
    }

    public virtual void Main() { }
}
