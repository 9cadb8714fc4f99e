/*
 * In Awake, sets the Image on this GameObject to opaque white parsed from "#ffffff"; does nothing
 * if there is no Image.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageToWhiteOnStart : MonoBehaviour
{
    private void Awake()
    {
        Image image = GetComponent<Image>();

        if(image != null)
        {
            Color newColor;
            ColorUtility.TryParseHtmlString("#ffffff", out newColor);

            image.color = newColor;
        }
    }
}
