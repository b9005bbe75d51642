// Plain stand-in for Uni2D, the sprite library, written from this project's calls: a sprite whose
// vertex colour is set. Like the library's baked mesh colour, it stays when scripts are stripped.
using UnityEngine;

public class Uni2DSprite : Component
{
    public Color VertexColor = Color.white;
}
