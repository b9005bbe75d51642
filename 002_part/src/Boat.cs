/*
 * Moves the object in straight passes across the area covered by touchBackground's renderer.
 * Repostition puts it at a random x just above the top edge (raised by startOffset), aims its
 * forward axis at a random x just below the bottom edge, and restarts the timer. Update pushes it
 * forward by speed each frame and starts a new pass after resetTime seconds.
 */
using UnityEngine;

public class Boat : MonoBehaviour
{

    public Transform touchBackground;
    public float speed = 5f;
    public float startOffset = 5f;
    public float resetTime = 5f;

    float reset;

    // Use this for initialization
    void Start()
    {
        Repostition();
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "Player")
        {
            Debug.Log("hit by boat");
        }
    }

    void Repostition()
    {
        // Storing minus the current time makes reset + Time.time the seconds since this pass
        // began; e.g. a pass starting at 12 s reaches 5.5 at 17.5 s, which exceeds the default 5
        // and repositions.
        reset = -Time.time;

        // position bot at start
        Vector3 pos = touchBackground.position;
        pos.x += Random.Range(-touchBackground.renderer.bounds.extents.x, touchBackground.renderer.bounds.extents.x);
        pos.y += touchBackground.renderer.bounds.extents.y + startOffset;
        pos.z = transform.position.z;
        transform.position = pos;

        // rotate to face target
        Vector3 target = touchBackground.position;
        target.x += Random.Range(-touchBackground.renderer.bounds.extents.x, touchBackground.renderer.bounds.extents.x);
        target.y -= touchBackground.renderer.bounds.extents.y + startOffset;
        target.z = transform.position.z;

        Quaternion rotate = Quaternion.LookRotation((target - pos).normalized);
        transform.rotation = rotate;
    }

    // Update is called once per frame
    void Update()
    {
        if (reset + Time.time > resetTime)
        {
            Repostition();
        }

        transform.position += transform.forward * Time.deltaTime * speed;
    }

    void FixedUpdate()
    {

    }
}
