/*
 * Fades a load dialog out after it is shown. Each activation after the first restores full opacity
 * on every child Image and on the hex alpha inside each TMP input field's text, then starts a
 * one-second delay. After the delay, frames are counted up to a stopFrame chosen from the object's
 * name, and then everything fades. When a fade sets the shared hasFinished flag, Update hides the
 * object, and the next activation repeats the cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// Handles the fader effect for the dialogs showing while executing a LOAD operation.
/// </summary>
public class DialogFader : MonoBehaviour
{
    private UnityEngine.UI.Image[] Images;
    private TMP_InputField[] TMP_InputFields;

    private bool hasDoneOnce = false;
    private int frameCounter = 0;
    private int stopFrame;

    private Utilities.Methods Methods;

    /// <summary>
    /// The float rate is scaled to the range of a two-digit hex alpha and truncated, so text and
    /// images fade at about the same pace.
    /// </summary>
    private int intDialogFadingRate = (int)(Utilities.Constants.FasterDialogFadingRate * 256f);

    
    private bool shouldFadeNow;
    private bool hasFinished;

    private Coroutine delayedFadeCoroutine;

    /// <summary>
    /// Frames to wait before fading, matched by object name; a name with no entry leaves stopFrame
    /// at 0, so fading starts as soon as the delay ends.
    /// </summary>
    private readonly List<(int, string[])> listOfWaitTimeAndStrings = new List<(int, string[])>
    {
        (90, new string[] { "Cancelled Import Dialog Image" }),
        (135, new string[] { "Successful Import Dialog Image" }),
        (180, new string[] { "Error Import Dialog Image" })
    };

    /// <summary>
    /// Sets shouldFadeNow after one second of scaled time; OnEnable stops and restarts it so only
    /// the latest activation drives the delay.
    /// </summary>
    IEnumerator DelayedFadingCoroutine()
    {
        yield return new WaitForSeconds(1f);
        shouldFadeNow = true;
    }

    private void Start()
    {
        Images = transform.GetComponentsInChildren<UnityEngine.UI.Image>();
        TMP_InputFields = transform.GetComponentsInChildren<TMP_InputField>();
        
        foreach(var timeAndStrings in listOfWaitTimeAndStrings)
        {
            int waitTime = timeAndStrings.Item1;

            if (timeAndStrings.Item2.Contains(gameObject.name)){
                stopFrame = waitTime;
                break;
            }
        }

        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        gameObject.SetActive(false);
    }


    /// <summary>
    /// The alpha sits in the two hex digits before the first '&gt;'; e.g. in
    /// "&lt;color=#000000ff&gt;Loaded" the '&gt;' is at index 16, so "ff" at 14 and 15 is
    /// decremented and written back. The text needs a '&gt;' with at least two characters before
    /// it.
    /// </summary>
    private void DecrementTextAlphaValue(TMP_InputField TMP_InputField)
    {
        char[] currentCharArray = TMP_InputField.text.ToCharArray();
        
        int indexOfCharsExcluded = Array.IndexOf(currentCharArray, '>');
        
        string currentHexValue = TMP_InputField.text.Substring(indexOfCharsExcluded - 2, 2);
        
        currentHexValue = Methods.DecrementHexadecimalValueUsingCustomValue(currentHexValue, intDialogFadingRate);
        
        currentCharArray[indexOfCharsExcluded - 1] = currentHexValue[1];
        currentCharArray[indexOfCharsExcluded - 2] = currentHexValue[0];

        TMP_InputField.text = new string(currentCharArray); // IT IS VERY IMPORTANT THAT EVERY METHOD CHANGES INSTANCE'S READ-ONLY PROPERTIES BY
        // DIRECT ASSIGNING A NEW INSTANCE TO REPLACE THE PREVIOUS ONE!!! By this bugfix, finish works nicely...

        hasFinished = (currentHexValue == "00");
        
    }

    /// <summary>
    /// Writes "ff" into the same two digits that DecrementTextAlphaValue reads.
    /// </summary>
    private void ResetTextAlphaValue(TMP_InputField TMP_InputField)
    {
        char[] currentCharArray = TMP_InputField.text.ToCharArray();

        int indexOfCharsExcluded = Array.IndexOf(currentCharArray, '>');
        
        currentCharArray[indexOfCharsExcluded - 1] = 'f';
        currentCharArray[indexOfCharsExcluded - 2] = 'f';

        TMP_InputField.text = new string(currentCharArray);
    }


    /// <summary>
    /// frameCounter is shared by all images, so each call adds one until it equals stopFrame, and
    /// every call after that fades. Clamping lets alpha reach exactly 0, which the equality check
    /// needs.
    /// </summary>
    private void DecrementImageAlphaValue(UnityEngine.UI.Image image)
    {
        if(frameCounter != stopFrame) {
            frameCounter++;
            return;
        }
        if (image.color.a > 0.0f) {
            Color currentColor = image.color;

            currentColor.a = Mathf.Clamp(currentColor.a - Utilities.Constants.FasterDialogFadingRate, 0.0f, 1.0f);

            image.color = currentColor;
        }

        hasFinished = image.color.a == 0f;
        
    }

    private void ResetImageAlphaValue(UnityEngine.UI.Image image)
    {
        Color currentColor = image.color;

        currentColor.a = 1f;

        image.color = currentColor;
    }

    private void ResetAlphaValues()
    {
        if (Images != null)
        {
            foreach (var image in Images)
            {
                ResetImageAlphaValue(image);
            }
        }

        if(TMP_InputFields != null)
        {
            foreach (var TMP_InputField in TMP_InputFields)
            {
                ResetTextAlphaValue(TMP_InputField);
            }
        }
    }

    public void OnEnable()
    {
        // On the first activation Unity calls OnEnable before Start, and Start then hides the
        // object, so that call is skipped.
        if (!hasDoneOnce)
        {
            hasDoneOnce = true; return;
        }

        ResetAlphaValues();
        frameCounter = 0;

        // Update must not fade until the new delay has ended.
        shouldFadeNow = false;

        // Stop any previous coroutine to prevent overlap
        if(delayedFadeCoroutine != null)
        {
            StopCoroutine(delayedFadeCoroutine);
        }

        // Start the new delayed fading coroutine
        delayedFadeCoroutine = StartCoroutine(DelayedFadingCoroutine());
    }

    void Update()
    {
        // fade only if ready to fade
        if (shouldFadeNow)
        {
            if (Images != null)
            {
                foreach (var image in Images)
                {
                    DecrementImageAlphaValue(image);
                }
            }

            // Text waits for the frame count that the images reach before it fades too.
            if (TMP_InputFields != null && frameCounter == stopFrame)
            {
                foreach (var TMP_InputField in TMP_InputFields)
                {
                    DecrementTextAlphaValue(TMP_InputField);
                }
            }
        }

        // Text is handled after the images in the same frame, so its result overrides theirs. The
        // flag is cleared first, so the next activation does not hide the dialog at once.
        if (hasFinished)
        {
            hasFinished = false;
            gameObject.SetActive(false);
        }
    }
}
