/*
 * Gives the object a flat dark copy that follows it at a fixed offset. In Start, unless auto is
 * off and a shadowObject is supplied, it clones the whole object and strips colliders, scripts,
 * audio, particle objects and rigidbodies from the clone so it only draws. The shadow is then
 * untagged, renamed, activated and tinted black at the alpha opacity, and Update copies position
 * plus offset and rotation every frame.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    public bool auto = true;
    public GameObject shadowObject;
    public Vector2 offset = new Vector3(0.5f, -0.5f);
    public float alpha = 0.2f;

    GameObject shadow;
    Vector3 _offset;
    // Use this for initialization
    void Start()
    {
        // create a shadow child on the object - auto
        if (auto || shadowObject == null)
        {
            // duplicated the current object
            shadow = Instantiate(gameObject) as GameObject;

            Collider[] colliders = shadow.GetComponentsInChildren<Collider>();
            foreach (Collider col in colliders)
            {
                Destroy(col);
            }

            MonoBehaviour[] mbs = shadow.GetComponentsInChildren<MonoBehaviour>();
            foreach (MonoBehaviour mb in mbs)
            {
                // Removing every MonoBehaviour strips the clone of game logic, including its own
                // copy of this script.
                Destroy(mb);
            }

            AudioSource[] asi = shadow.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource ai in asi)
            {
                Destroy(ai);
            }

            ParticleSystem[] emitters = shadow.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem pe in emitters)
            {
                // Particle systems go with their whole GameObject, inactive ones included because
                // of the true argument.
                Destroy(pe.gameObject);
            }

            Rigidbody[] rigidbodies = shadow.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody rb in rigidbodies)
            {
                Destroy(rb);
            }

            // Keeps the shadow under the original in the hierarchy.
            shadow.transform.parent = transform;
        }
        else
        {
            shadow = shadowObject;
        }

        // Untagging stops tag lookups, such as the Player search elsewhere, from finding the
        // shadow.
        shadow.tag = "Untagged";
        shadow.name = "Shadow";
        shadow.SetActive(true);

        SpriteRenderer[] spriteRenderers = shadow.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in spriteRenderers)
        {
            // Zero RGB makes the sprite black; alpha sets how see-through it is.
            sr.color = new Color(0, 0, 0, alpha);
        }

        Uni2DSprite[] uni2ds = shadow.GetComponentsInChildren<Uni2DSprite>();
        foreach (Uni2DSprite u in uni2ds)
        {
            u.VertexColor = new Color(0, 0, 0, alpha);     
        }

    }

    // Update is called once per frame
    void Update()
    {
        // z of 1 places the shadow one unit further along z than the object; e.g. an object at (2,
        // 3, 0) with the default offset puts it at (2.5, 2.5, 1).
        _offset = new Vector3(offset.x, offset.y, 1f);
        shadow.transform.position = transform.position + _offset;
        shadow.transform.rotation = transform.rotation;
    }

}
