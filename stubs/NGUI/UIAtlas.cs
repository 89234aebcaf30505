// Stand-in for NGUI's UIAtlas (Tasharen Entertainment): the sprite sheet a UISprite names; holds no art.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
