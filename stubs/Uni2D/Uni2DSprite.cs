// Stand-in for Uni2D (Spicy Pixel): Uni2DSprite, a sprite component keeping the vertex colour set on it.
using UnityEngine;

public class Uni2DSprite : MonoBehaviour
{
    private Color m_VertexColor = Color.white;

    public Color VertexColor
    {
        get { return m_VertexColor; }
        set { m_VertexColor = value; }
    }
}
