/*
 * Shows a car description picture: FlipShow swaps the sprite's image by name, and SetVisible
 * toggles the whole object.
 */
using UnityEngine;

public class SellCarDescriptionPart : MonoBehaviour
{
    public UIFlipIn flipIn;
    public UISprite sprite;

    public void FlipShow(string img)
    {
        sprite.spriteName = img;
    }

    public void SetVisible(bool value)
    {
        gameObject.SetActive(value);
    }
}
