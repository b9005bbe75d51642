/*
 * Covers the camera view with a grid of copies of child 0 and moves tiles as the player travels.
 * Start works out the orthographic view size, how many tiles of tileSize fit plus padding rings on
 * each side, and the offset that centres the grid on this transform, then builds the grid.
 * UpdateTiles, every 2 seconds, shifts a tile by a whole grid span when it is behind the player
 * and too far away along x or y.
 */
using UnityEngine;

public class TiledBackground : MonoBehaviour
{
    public int tileSize = 5;
    public int padding = 1;

    [SerializeField]
    GameObject[] tiles;
    Transform player;

    float height;
    float width;
    int gridX;
    int gridY;
    float offsetX;
    float offsetY;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        // orthographicSize is half the view height; e.g. size 5 gives height 10 and, on a 16:9
        // screen, width about 17.8.
        height = Camera.main.orthographicSize * 2;
        width = height * Screen.width / Screen.height;
        Debug.Log(Screen.width + " --- " + Screen.height);

        // With tileSize 5 and padding 1 that view gives gridX = ceil(3.56) + 2 = 6 and gridY = 2 +
        // 2 = 4.
        gridX = Mathf.CeilToInt(width / tileSize) + padding * 2;
        gridY = Mathf.CeilToInt(height / tileSize) + padding * 2;

        // Centres the grid: offsetX = -15 + 2.5 = -12.5 for 6 tiles of 5, so tile centres run from
        // -12.5 to 12.5.
        offsetX = -(gridX * tileSize * 0.5f) + tileSize * 0.5f;
        offsetY = -(gridY * tileSize * 0.5f) + tileSize * 0.5f;

        Debug.Log(gridX + " " + gridY);

        GenerateBackground();
        
        // First tile update after 1.5 s, then every 2 s.
        InvokeRepeating("UpdateTiles", 1.5f, 2f);
    }

    public void GenerateBackground()
    {
        DeleteBackground();
        CreateBackground();
    }

    public void DeleteBackground()
    {
        // Stops before index 0, so child 0 stays as the template; Destroy is used in play mode and
        // DestroyImmediate in the editor, where Destroy cannot be used.
        for (int i = transform.childCount - 1; i > 0; i--)
        {
            if (Application.isPlaying)
                Destroy(transform.GetChild(i).gameObject);
            else
                DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }

    void CreateBackground()
    {
        tiles = new GameObject[gridX * gridY];

        int index = 0;
        for (int x = 0; x < gridX; x++)
        {
            for (int y = 0; y < gridY; y++)
            {
                Vector3 position = new Vector3(offsetX + x * tileSize, offsetY + y * tileSize, 0f);
                // New tiles are added after the template, so child 0 stays the template for every
                // copy.
                GameObject tile = Instantiate(transform.GetChild(0).gameObject) as GameObject;

                // The y label is flipped, so the top row is labelled 0.
                tile.name = transform.GetChild(0).name + " (" + x + "," + (gridY - 1 - y) + ")";
                tile.transform.parent = transform;

                tile.transform.localPosition = position;
                tile.transform.localScale = Vector3.one * tileSize;

                tiles[index] = tile;

                index++;
            }
        }
    }

    void UpdateTiles()
    {
        float h = height * 0.5f;
        float w = width * 0.5f;
        for (int i = 0; i < tiles.Length; i++)
        {
            GameObject go = tiles[i];

            Vector3 objectPos = go.transform.position;
            Vector3 dir = (player.position - objectPos).normalized;
            // Positive when the tile lies behind the player relative to player.up; only such tiles
            // are moved.
            float dot = Vector3.Dot(dir, player.up);

            // 2 × offsetX - tileSize is minus the grid width; in the 6-column example, a tile more
            // than 17.5 units to the right of the player moves 30 units left.
            if (objectPos.x + offsetX - tileSize > player.position.x && dot > 0f)
            {
                objectPos.x += (offsetX * 2f) - tileSize;  //so grid is constantly repositioned to the object
            }
            else if (objectPos.x - offsetX + tileSize < player.position.x && dot > 0f)
            {
                objectPos.x -= (offsetX * 2f) - tileSize;  //so grid is constantly repositioned to the object
            }
            // Same wrap along y, using the grid height.
            if (objectPos.y + offsetY - tileSize > player.position.y && dot > 0f)
            {
                objectPos.y += (offsetY * 2f) - tileSize;  //so grid is constantly repositioned to the object
            }
            else if (objectPos.y - offsetY + tileSize < player.position.y && dot > 0f)
            {
                objectPos.y -= (offsetY * 2f) - tileSize;  //so grid is constantly repositioned to the object
            }

            go.transform.position = objectPos;
        }
    }
}
