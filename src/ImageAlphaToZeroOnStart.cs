/*
 * In Awake, makes the Image on this GameObject fully transparent and keeps its RGB; does nothing
 * if there is no Image.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageAlphaToZeroOnStart : MonoBehaviour
{
    private void Awake()
    {
        Image image = GetComponent<Image>();

        if(image != null)
        {
            Color currentColor = image.color;

            currentColor.a = 0f;

            image.color = currentColor;
        }
    }
}
