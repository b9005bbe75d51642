/*
 * Builds a hanging chain of tentacle segments from the template in child 0 when the jellyfish
 * starts. Each copy is parented to the body, stacked downward below it, and hinged to the body's
 * rigidbody (first segment) or the segment above, then the template itself is hidden.
 */
using UnityEngine;

public class JellyFish : MonoBehaviour
{

    GameObject _tentacle;
    public int numberOfTentacleSegments = 10;

    // Use this for initialization
    void Start()
    {
        _tentacle = transform.GetChild(0).gameObject;

        CreateTentacle();
        _tentacle.SetActive(false);
    }

    void CreateTentacle()
    {
        GameObject[] segments = new GameObject[numberOfTentacleSegments];
        for (int i = 0; i < numberOfTentacleSegments; i++)
        {
            segments[i] = Instantiate(_tentacle) as GameObject;
            segments[i].transform.parent = transform;

            Vector3 pos = Vector3.zero;
            // Segment i sits one body height plus i segment heights down; e.g. body 2, segment 0.5
            // and i = 3 give y = -3.5.
            pos.y = -renderer.bounds.size.y - segments[i].renderer.bounds.size.y * i;
            segments[i].transform.localPosition = pos;

            HingeJoint hj = segments[i].GetComponent<HingeJoint>();
            if (i == 0)
                hj.connectedBody = rigidbody;
            else
                hj.connectedBody = segments[i - 1].rigidbody;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
