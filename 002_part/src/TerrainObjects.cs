/*
 * ObjectPool variant whose Awake builds the pool, gives each pooled object that has a
 * RandomTerrain a new outline with a random radius between terrainMinRadius and terrainMaxRadius,
 * and only then scatters the pool, so the overlap checks read the new shapes.
 */
using UnityEngine;

public class TerrainObjects : ObjectPool
{ 
    public float terrainMinRadius = 3f, terrainMaxRadius = 8f;
    public float randomisation = 1f;

    void Awake()
    {
        Init();

        GameObject[] objectPool = GetObjectPool();
        for (int i = 0; i < objectPool.Length; i++)
        {
            if (objectPool[i].GetComponent<RandomTerrain>())
            {
                RandomTerrain terrain = objectPool[i].GetComponent<RandomTerrain>();
                float newRadius = Random.Range(terrainMinRadius, terrainMaxRadius);
                terrain.GenerateShape(newRadius, randomisation);
            }
        }

        SetObjectPositions();
    }

    /// <summary>
    /// Only forwards to the base respawn.
    /// </summary>
    public override void Respawn(GameObject go)
    {
        base.Respawn(go);
    }
}
