/*
 * Declares a FishController reference and inspector values for boundary distance, angle and
 * iteration count.
 */
using UnityEngine;

public class FishCustomCollisions : MonoBehaviour
{
    private FishController fishController;
    public float boundaryDistance = 10.0f;
    public float angle = 90.0f;
    public int iterations = 2;
}
