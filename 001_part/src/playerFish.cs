/*
 * Each frame eases this object toward the target, turns it to face the target, and passes the
 * distance moved to the animator as speed.
 */
using UnityEngine;

[System.Serializable]
public class playerFish : MonoBehaviour
{
    public Transform target;
    private Vector3 lastPos;
    public Animator animator;
    public virtual void Start()
    {
        lastPos = Vector3.zero;
    }

    public virtual void Update()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime);
        transform.LookAt(target.transform);
        transform.Rotate(0, -90, -90);
        if (transform.rotation.eulerAngles.z < 180)
        {
            transform.Rotate(0, -180, 0);
        }
        // Distance moved since the last frame times 15, e.g. 0.1 units gives 1.5.
        animator.SetFloat("speed", (transform.position - lastPos).magnitude * 15);
        Debug.Log(transform.rotation.eulerAngles.z);
        lastPos = transform.position;
    }

    public virtual void Main() { }
}
