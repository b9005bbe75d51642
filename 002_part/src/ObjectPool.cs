/*
 * Keeps a fixed pool of objects around the player and recycles the ones left behind. Awake runs
 * Init, which finds the Player-tagged object, fills the pool from childObjects (the originals for
 * the first layer, hidden copies for each further density layer) and starts a repeating distance
 * check; SetObjectPositions then scatters the pool around the player. Far objects behind the
 * player go through RespawnCo, which moves them to a new spot from Utilities.MoveTo.
 * objectsRespawning keeps an object from entering RespawnCo twice at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Templates for the pool; must be filled, in the inspector or by AddChildren, before Init,
    /// because CreateObjectPool reads its Count.
    /// </summary>
    public List<GameObject> childObjects;
    public bool startInMiddle;
    public bool respawnFadeInOut;
    /// <summary>
    /// Number of layers; the pool holds density × childObjects.Count objects, e.g. 3 children with
    /// density 2 give 6.
    /// </summary>
    public int density = 1;
    public bool respawnProtection;
    /// <summary>
    /// Degrees either side of player.up that MoveTo may pick a direction from; 180 allows any
    /// direction.
    /// </summary>
    public int respawnFieldOfView = 180;
    public float respawnDistance = 30f;
    /// <summary>
    /// Together with respawnSpreadMax, the range of distances from the player at which objects are
    /// placed.
    /// </summary>
    public float respawnSpreadMin = 10f;
    public float respawnSpreadMax = 30f;
    public float respawnDelay = 1f;
    /// <summary>
    /// Used both as the interval between distance checks and as the game time that must pass before
    /// those checks act.
    /// </summary>
    public float respawnTime = 5f;

    /// <summary>
    /// Objects currently inside RespawnCo.
    /// </summary>
    List<GameObject> objectsRespawning = new List<GameObject>();
    private GameObject[] objectPool;
    private Transform player;

    bool isRespawning;

    void Awake()
    {
		Init();
		SetObjectPositions();
    }

	/// <summary>
	/// Public so a subclass can build the pool and do its own set-up before calling
	/// SetObjectPositions. A Player-tagged object must exist here, or reading .transform on the
	/// null result throws.
	/// </summary>
	public void Init(){

        player = GameObject.FindGameObjectWithTag("Player").transform;
		CreateObjectPool();
		// The first check runs after respawnTime seconds and then every respawnTime seconds.
		InvokeRepeating("CheckDistance", respawnTime, respawnTime);
	}

    public GameObject[] GetObjectPool()
    {
        return objectPool;
    }

    /// <summary>
    /// Rebuilds childObjects from the direct children that are active in the hierarchy; it only
    /// affects the pool if run before Init.
    /// </summary>
    public void AddChildren()
    {
        childObjects = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
                childObjects.Add(child.gameObject);
        }
    }

    /// <summary>
    /// Linear search by reference equality.
    /// </summary>
    bool IsRespawning(GameObject go)
    {
        bool isRespawning = false;
        foreach (GameObject _go in objectsRespawning)
        {
            if (_go == go)
            {
                isRespawning = true;
                break;
            }
        }
        return isRespawning;
    }

    /// <summary>
    /// Virtual so pool subclasses can change respawn behaviour; the delay here is zero.
    /// </summary>
    public virtual void Respawn(GameObject go)
    {
        if (!IsRespawning(go))
            StartCoroutine(RespawnCo(go, 0f));
    }

    public void Respawn(GameObject go, float delay)
    {
        if (!IsRespawning(go))
            StartCoroutine(RespawnCo(go, delay));
    }

    IEnumerator RespawnCo(GameObject go, float delay)
    {
        // Registered before the first yield, so any Respawn call for the same object while this
        // runs is ignored until the removal at the end.
        objectsRespawning.Add(go);
        isRespawning = true;

        // if specifies we want to fade out the object, tween scale it and activate it at the new position
        if (respawnFadeInOut)
        {
            // Shrinks the object to a tenth of its size over half a second before it is moved.
            TweenScale.Begin(go, 0.5f, Vector3.one * 0.1f);
            yield return new WaitForSeconds(0.5f);
        }

        // pop the object off-screen so we don't see it when it re-activates
        go.transform.position = new Vector3(0f, Random.Range(-1000, -9999), 0f);

        // delay before re-activating
        yield return new WaitForSeconds(delay);
        // Activated here even if it was hidden; MoveTo deactivates it again when its last random
        // spot still overlaps another pooled object.
        go.SetActive(true);

        // position the object within the spread of each layer
        yield return new WaitForSeconds(0.1f);

        // A RespawnOverride on the object replaces the pool's field of view and spread values.
        if (go.GetComponent<RespawnOverride>())
        {
            RespawnOverride respawnOverride = go.GetComponent<RespawnOverride>();
            go.transform.localPosition = Utilities.MoveTo(go, objectPool, player, respawnOverride.respawnFieldOfView, respawnOverride.respawnSpreadMin, respawnOverride.respawnSpreadMax);
        }
        else
        {
            go.transform.localPosition = Utilities.MoveTo(go, objectPool, player, respawnFieldOfView, respawnSpreadMin, respawnSpreadMax);
        }

        // Lets components on the object reinitialise through a Reset method; no error if none has
        // one.
        go.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);

        if (respawnFadeInOut)
        {
            // Grows the object from a tenth of its size back to full over 0.3 s at its new spot.
            go.transform.localScale = Vector3.one * 0.1f;
            TweenScale.Begin(go, 0.3f, Vector3.one);
        }

        isRespawning = false;
        objectsRespawning.Remove(go);
    }

    public void HideObjects()
    {
        for (int i = 0; i < objectPool.Length; i++)
        {
            objectPool[i].SetActive(false);
        }
    }

    public void ShowObjects()
    {
        for (int i = 0; i < objectPool.Length; i++)
        {
            objectPool[i].SetActive(true);
        }
    }

    // create pool of objects and cut down on instantiation during the game
    void CreateObjectPool()
    {
        // Example of the fill below with 2 children and density 2: indices 0 and 1 reuse the
        // originals as layer 1, indices 2 and 3 are copies of children 0 and 1 as layer 2.
        objectPool = new GameObject[density * childObjects.Count];

        int layerNo = 0;
        for (int i = 0; i < density * childObjects.Count; i++)
        {
            // layerNo goes up each time the index wraps to the first child, so the first pass
            // through the children is layer 1.
            int remainder = (i % childObjects.Count);
            if (remainder == 0)
                layerNo++;

            if (layerNo > 1)
            {
                objectPool[i] = CreateObjectForPool(remainder);
            }
            else
            {
                objectPool[i] = childObjects[remainder];
            }

            Debug.Log(layerNo);
            // Appends the layer number, e.g. "Rock" in layer 2 becomes "Rock 2".
            objectPool[i].name = objectPool[i].name + " " + layerNo;
        }
    }

    Bounds[] GetObjectPoolBounds()
    {
        Bounds[] bounds = new Bounds[objectPool.Length];
        for (int i = 0; i < bounds.Length; i++)
        {
            bounds[i] = objectPool[i].GetComponentsInChildren<Renderer>(true)[0].bounds;
        }
        return bounds;
    }

    /// <summary>
    /// The copy starts inactive at its template's position under the pool; setting the name drops
    /// the "(Clone)" suffix Instantiate adds.
    /// </summary>
    GameObject CreateObjectForPool(int index)
    {
        GameObject go = Instantiate(childObjects[index]) as GameObject;
        go.SetActive(false);
        go.transform.position = childObjects[index].transform.position;
        go.transform.parent = transform;
        go.name = childObjects[index].name;
        return go;
    }

    #region set position of objects to random within spread limits
    /// <summary>
    /// StartCoroutine cannot run on an inactive object, so positioning is skipped when the pool is
    /// inactive.
    /// </summary>
    public void SetObjectPositions()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine("SetObjectPositionsCo");
    }

    IEnumerator SetObjectPositionsCo()
    {
        // delay to allow other objects to be disabled (like overlapObjects)
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < objectPool.Length; i++)
        {
            GameObject go = objectPool[i];
            Vector3 pos = Vector3.zero;

            if (startInMiddle)
            {
                // With startInMiddle the first pooled object stays at the local origin and only
                // the rest are scattered.
                if (i > 0)
                {
                    if (go.GetComponent<RespawnOverride>())
                    {
                        RespawnOverride respawnOverride = go.GetComponent<RespawnOverride>();
                        pos = Utilities.MoveTo(go, objectPool, player, respawnOverride.respawnFieldOfView, respawnOverride.respawnSpreadMin, respawnOverride.respawnSpreadMax);
                    }
                    else
                    {
                        pos = Utilities.MoveTo(go, objectPool, player, respawnFieldOfView, respawnSpreadMin, respawnSpreadMax);
                    }
                }
            }
            else
            {
                if (go.GetComponent<RespawnOverride>())
                {
                    RespawnOverride respawnOverride = go.GetComponent<RespawnOverride>();
                    pos = Utilities.MoveTo(go, objectPool, player, respawnOverride.respawnFieldOfView, respawnOverride.respawnSpreadMin, respawnOverride.respawnSpreadMax);
                }
                else
                {
                    pos = Utilities.MoveTo(go, objectPool, player, respawnFieldOfView, respawnSpreadMin, respawnSpreadMax);
                }
            }

            go.transform.localPosition = pos;
        }
    }
    #endregion

    /// <summary>
    /// Called repeatedly by InvokeRepeating; starts a sweep only while the pool is active.
    /// </summary>
    void CheckDistance()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine("CheckDistanceCo");
    }

    /// <summary>
    /// Spreads one sweep over about one interval by waiting respawnTime / pool size after each
    /// checked object, e.g. 5 s and 10 objects give 0.5 s each.
    /// </summary>
    IEnumerator CheckDistanceCo()
    {
        for (int i = 0; i < objectPool.Length; i++)
        {
            if (objectPool[i] != null)
            {
                // Until game time passes respawnTime, objects are skipped and the loop finishes
                // without yielding.
                if (GameSettings.GetTime() > respawnTime)
                {
                    GameObject go = objectPool[i];

                    Vector3 objectPos = go.transform.position;
                    // Flattens z so distance and direction are measured in the play plane.
                    objectPos.z = 0;

                    // dot
                    float dot = Vector3.Dot(player.up, (objectPos - player.position).normalized);

                    // distance to player
                    float dist = Vector3.Distance(objectPos, player.position);

                    // respawn distance (overridden if the object has its own respawn settings)
                    float _respawnDistance = respawnDistance;

                    if (go.GetComponent<RespawnOverride>())
                    {
                        _respawnDistance = go.GetComponent<RespawnOverride>().respawnDistance;
                    }

                    // Respawns only objects that are both beyond the distance and behind the
                    // player's up direction (negative dot); e.g. 35 units away with the default 30
                    // and a dot of -0.2 qualifies.
                    if (dist > _respawnDistance && dot < 0)
                    {
                        Respawn(go);
                    }

                    yield return new WaitForSeconds(respawnTime / objectPool.Length);
                }
            }
        }
    }
}
