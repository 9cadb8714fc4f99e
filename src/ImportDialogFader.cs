/*
 * Fades one import result image. Start picks a frame wait from the object's name and hides the
 * object. Each later activation restores full alpha and resets the counter. Update then counts
 * frames up to stopFrame, lowers alpha by DialogFadingRate every frame, and deactivates the object
 * once alpha is exactly 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImportDialogFader : MonoBehaviour
{
    private readonly int WAIT_CANCEL_TIME = 90;
    private readonly int WAIT_SUCCESS_TIME = 135;
    private readonly int WAIT_ERROR_TIME = 180;

    private bool hasDoneOnce = false;

    private Image Image;
    private Color tempColor;

    private int frameCounter = 0;

    private int stopFrame;

    void Start()
    {
        Image = gameObject.GetComponent<Image>();

        // An unmatched name leaves stopFrame at 0, so fading starts on the first frame.
        switch (gameObject.name)
        {
            case "Cancelled Import Dialog Image":
                stopFrame = WAIT_CANCEL_TIME;
                break;

            case "Successful Import Dialog Image":
                stopFrame = WAIT_SUCCESS_TIME;
                break;

            case "Error Import Dialog Image":
                stopFrame = WAIT_ERROR_TIME;
                break;
        }
       

        gameObject.SetActive(false);
    }

    private void DecrementAlphaValue()
    {
        if(frameCounter != stopFrame)
        {
            frameCounter++;
            return;
        }

        if (Image.color.a > 0.0f)
        {
            tempColor = Image.color;

            tempColor.a = Mathf.Clamp(tempColor.a - Utilities.Constants.DialogFadingRate, 0.0f, 1.0f);

            Image.color = tempColor;
        }
    }

    private void ResetAlphaValue()
    {
        tempColor = Image.color;
        
        tempColor.a = 1.0f;

        Image.color = tempColor;
    }

    private void OnEnable()
    {
        // Skips the first OnEnable, which runs before Start, because Start hides the object right
        // away.
        if (!hasDoneOnce)
        {
            hasDoneOnce = true; return;
        }

        ResetAlphaValue();
        frameCounter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        DecrementAlphaValue();

        if(Image.color.a == 0f)
        {
            gameObject.SetActive(false);
        }
        
    }
}
