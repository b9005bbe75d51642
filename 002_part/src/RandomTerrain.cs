/*
 * Generates a closed, roughly circular Ferr2D terrain outline. GenerateShape clears the path
 * vertices and adds points evenly spaced by angle around the origin, each at a radius jittered by
 * up to ±randomisation, then rebuilds the terrain and updates the path's dependants.
 */
using UnityEngine;

public class RandomTerrain : MonoBehaviour
{
    public float radius = 5f;
    public float randomisation = 2f;
    public float detail = 1f;

    Ferr2D_Path ferrPath;
    Ferr2DT_PathTerrain ferrPathTerrain;

    void Start()
    {
        ferrPath = GetComponent<Ferr2D_Path>();
        ferrPathTerrain = GetComponent<Ferr2DT_PathTerrain>();
    }

    public void GenerateShape()
    {
        GenerateShape(radius, randomisation);
    }

    public void GenerateShape(float _radius, float _randomisation)
    {
        // The components are fetched here as well, so the method works when called before Start
        // has run, as TerrainObjects does from Awake.
        if (ferrPath == null)
            ferrPath = GetComponent<Ferr2D_Path>();
        if (ferrPathTerrain == null)
            ferrPathTerrain = GetComponent<Ferr2DT_PathTerrain>();

        // clear previous points
        ferrPath.pathVerts.Clear();

        // create new points along path
        int number = Mathf.RoundToInt(_radius * detail);
        // The point count is radius × detail rounded; a count of 0 leaves the path empty.
        for (int i = 0; i < number; i++)
        {
            float newRadius = _radius + Random.Range(-_randomisation, _randomisation);

            // Angle in degrees; e.g. radius 5 with detail 1 gives 5 points at 0, 72, 144, 216 and
            // 288.
            float t = 360f / number * i;

            // calc the x and y positions for each point
            float pos_x = newRadius * Mathf.Cos(t * Mathf.PI / 180);
            float pos_y = newRadius * Mathf.Sin(t * Mathf.PI / 180);

            // add points to the path
            ferrPath.pathVerts.Add(new Vector2(pos_x, pos_y));
        }

        // update the path
        ferrPathTerrain.RecreatePath();
        ferrPath.UpdateDependants();
    }
}
