using UnityEngine;

public class Utilities : MonoBehaviour
{
    /// <summary>
    /// Tries up to 20 random spots in front of the player. An object is hidden only when the last
    /// try also overlaps.
    /// </summary>
    public static Vector3 MoveTo(GameObject go, GameObject[] objectPool, Transform player, float fov, float min, float max)
    {
        Vector3 pos = RandomPos(player, fov, min, max);
        int repeats = 0;

        // randomise all pair object position so they don't overlap
        Bounds bounds = go.GetComponentsInChildren<Renderer>(true)[0].bounds;	// get initial bound bounds
        Bounds[] objectPoolBounds = GetObjectPoolBounds(objectPool);

        for (int i = 0; i < 20; i++)
        {
            repeats = i;
            if (!CheckInside(bounds, objectPoolBounds, pos))
            {
                break;
            }

            pos = RandomPos(player, fov, min, max);
        }

        // After the last try the spot given is checked once more, so only an overlapping one hides.
        if (repeats == 19 && CheckInside(bounds, objectPoolBounds, pos))
        {
            go.SetActive(false);
        }
        else
        {
            go.SetActive(true);
        }

        return pos;
    }

    static Bounds[] GetObjectPoolBounds(GameObject[] objectPool)
    {
        Bounds[] bounds = new Bounds[objectPool.Length];
        for (int i = 0; i < bounds.Length; i++)
        {
            bounds[i] = objectPool[i].GetComponentsInChildren<Renderer>(true)[0].bounds;
        }
        return bounds;
    }

    // randomge position between angle from player's forward and up objects
    static Vector3 RandomPos(Transform player, float fov, float min, float max)
    {
        // calculate represent degree from degree 0
        Vector3 dir = Quaternion.Euler(0f, 0f, Random.Range(-fov, fov)) * player.up;

        // calculate destination
        Vector3 pos = player.position + dir * Random.Range(min, max);
        pos.z = 0f;

        return pos;
    }

    // while trying to get the object to fit in the list, the bounds size is incremented by 1 unit to give it a bit more space around it
    public static bool CheckInside(Bounds bounds, Bounds[] objectPoolBounds, Vector3 pos)
    {
        bool matched = false;

        // add one to the size to give the object a bit more padding around it
        bounds.center = pos;
        Vector3 increasedBounds = bounds.size;
        increasedBounds += Vector3.one;
        bounds.size = increasedBounds;

        for (int i = 0; i < objectPoolBounds.Length; i++)
        {
            Vector3 _center = objectPoolBounds[i].center;
            _center.z = 0f;
            // Writes to the caller's array; the z reset is kept on later calls.
            objectPoolBounds[i].center = _center;

            if (bounds.Intersects(objectPoolBounds[i]))
            {
                matched = true;
            }
        }

        return matched;
    }




    /// <summary>
    /// Angle from v1 to v2 in degrees, from -180 to 180; its sign comes from the normal n.
    /// </summary>
    public static float AngleSigned (Vector3 v1, Vector3 v2, Vector3 n) 
    {		
    	return Mathf.Atan2(
    		Vector3.Dot(n, Vector3.Cross(v1, v2)),
    		Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
