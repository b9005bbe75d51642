/*
 * Makes the object bob around its starting position on x and y along sine waves. Each instance
 * picks its own random amplitude per axis in Start, plus a phase offset below that amplitude, so
 * neighbouring objects drift out of step.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
    public float floatSpeed = 1.0f;
    public float floatMovement = 2.0f;
    private Vector3 startPos;

    private float floatOffsetX, floatOffsetY, floatOffsetZ;
    private float floatMovementX, floatMovementY, floatMovementZ;

    // Use this for initialization
    void Start()
    {
        startPos = transform.position;

        floatMovementX = Random.Range(0, floatMovement);
        floatMovementY = Random.Range(0, floatMovement);
        // The phase offset is in radians and capped by the amplitude; e.g. an x amplitude of 1.5
        // gives an offset in [0, 1.5).
        floatOffsetX = Random.Range(0, floatMovementX);
        floatOffsetY = Random.Range(0, floatMovementY);
    }

    // Update is called once per frame
    void Update()
    {
        float randomX = Mathf.Sin(Time.time * floatSpeed + floatOffsetX) * floatMovementX;
        float randomY = Mathf.Sin(Time.time * floatSpeed + floatOffsetY) * floatMovementY;

        // Offsets are added to the stored start, not the current position, so motion never
        // accumulates and z stays fixed.
        transform.position = startPos + new Vector3(randomX, randomY, 0);
    }
}
