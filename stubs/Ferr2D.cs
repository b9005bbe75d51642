// Plain stand-in for Ferr2D, the 2D terrain library, written from this project's calls: a path of
// points and the terrain built from it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();

    /// <summary>The terrain is the path's only dependant here, and RecreatePath has rebuilt it.</summary>
    public void UpdateDependants() { }
}

public class Ferr2DT_PathTerrain : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the terrain from the object's path, plainly: the renderer and collider take the size
    /// of the outline's points.
    /// </summary>
    public void RecreatePath()
    {
        List<Vector2> verts = GetComponent<Ferr2D_Path>().pathVerts;
        Vector3 size = verts.Count == 0 ? Vector3.zero
            : new Vector3(verts.Max(v => v.x) - verts.Min(v => v.x), verts.Max(v => v.y) - verts.Min(v => v.y), 1f);
        renderer.size = size;
        if (GetComponent<Collider>())
            GetComponent<Collider>().size = size;
    }
}
