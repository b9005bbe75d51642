using UnityEngine;

/// <summary>
/// Added to a pooled object to override the pool's respawn settings for that object alone;
/// respawnDelay is never read by ObjectPool.
/// </summary>
public class RespawnOverride : MonoBehaviour {

    public int respawnFieldOfView = 180;
    public float respawnDistance = 30f;
    public float respawnSpreadMin = 10f;
    public float respawnSpreadMax = 30f;
    public float respawnDelay = 5f;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
