using UnityEngine;

/// <summary>
/// Has no behaviour; only the empty Unity callbacks are present.
/// </summary>
public class FishCollisionController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
