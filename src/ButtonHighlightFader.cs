using System.Linq;

using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Handles the fade effect of Buttons involving the effect in question such as the buttons having highlight
/// when clicked and the highlight fades out. NOTICE! This fader is exclusive to fade effects that don't happen
/// on Start! The script's Start() is reserved for searching dependencies and the child highlight layer.
/// </summary>
public class ButtonHighlightFader : MonoBehaviour
{
    private Utilities.Methods Methods;

    // highlight layer image of the button's child
    private Image HighlightLayer;

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        HighlightLayer = transform.Find("Button Darkener").GetComponent<Image>();
    }

    /// <summary>
    /// Arrow buttons are matched by name first; the rest map by GameObject name to a flag in
    /// Methods. Renaming an object breaks the mapping, and unknown names log and count as inactive.
    /// </summary>
    private bool IsButtonActive()
    {
        if (Utilities.Constants.ArrowButtonNames.Contains(gameObject.name))
        {
            return Methods.activeArrowButton == gameObject.name;
        }

        switch (transform.name)
        {
            // navigation buttons
            case "Load Custom File Button":
                return Methods.isLCFButtonActive;

            case "Load Preset File Button":
                return Methods.isLPFButtonActive;

            case "Save to File Button":
                return Methods.isSTFButtonActive;

            case "Credits Button":
                return Methods.isCButtonActive;

            case "Stop Button":
                return Methods.isStopButtonHighlighted;

            // Close buttons never show the clicked highlight.
            case "Credits Page Close Button":
            case "Sample Codes Page Close Button":
            case "Generic Page Close Button":
                return false;

            case "Previous Slide Button":
                return Methods.isPreviousSlideButtonActive;

            case "Next Slide Button":
                return Methods.isNextSlideButtonActive;


            default:
                print("NOT FOUND! gameObject.name: " + gameObject.name);
                return false;
        }
    }

    private void SetInactive()
    {
        Methods.SetNonPPSButtonInactive(gameObject.name);
    }

    
    // Update is called once per frame
    void Update() 
    {
        // A click shows the full highlight for one frame and clears its flag at once. After that
        // the layer fades by ButtonFadingRate each frame.
        if (IsButtonActive()) // ignore calling down below other statements for efficiency
        {
            SetInactive(); // easiest way to remove the clicked property
            Methods.ResetImageAlphaValue(HighlightLayer);
        }
        else
        {
            Methods.DecrementImageAlphaValue(HighlightLayer, Utilities.Constants.ButtonFadingRate);
        }

    }
}
