using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the events of the stop button. Including, getting stopped through active/deactive of isStop
/// and causing its parent object to change its image to the currently active stop image.
/// </summary>
public class StopButtonHandler : MonoBehaviour, IButtonHandler
{

    public GameObject unselectableButtonLayer;


    private Utilities.Methods Methods;


    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        // With no play running, Stop only shows the blocking overlay. The error highlights are
        // still cleared after this branch.
        if (!Methods.isPlayButtonActive)
        {
            unselectableButtonLayer.SetActive(true);
        }
        else
        {
            Methods.SetActivePPSButton(name);
            Methods.ResetHighlightLevelLayers();
            Methods.currentLineErroneous = false;
            Methods.PerformNotificationHighlightFix();

            // The coroutine does all its work before its single yield. It therefore finishes
            // before the next line runs, in the same frame.
            StartCoroutine(ResetCompletelyUntilPlayDone());
            Debug.LogWarning("StopButtonHandler.Execute()");

            // moreover, attempt to reset highlighted erroneous line if it was rendered before
            if (Methods.isHighlightedErroneousLineRendered)
            {
                // Repaints the line that was marked erroneous in the normal lighter color. The
                // flag is then cleared so the line is not repainted again.
                Methods.CharacterlyHighlightLine(
                    Methods.previouslyHighlightedErroneousLine,
                    Methods.CodeAreaInputField.text,
                    Utilities.Constants.CodeTextNormalHighlightColorLighter
                );

                Methods.isHighlightedErroneousLineRendered = false;
            }
        }

        // if there are highlighted erroneous states...
        Methods.ResetHSHighlights();
    }

    /// <summary>
    /// Same reset as Execute but without the play check. It can also skip the "Stopped"
    /// notification, for callers that stop play themselves.
    /// </summary>
    public void ForceExecute(bool shouldChangeNotification = true)
    {
        Methods.SetActivePPSButton(name);
        Methods.ResetHighlightLevelLayers();
        Methods.currentLineErroneous = false;
        Methods.PerformNotificationHighlightFix();

        StartCoroutine(ResetCompletelyUntilPlayDone(shouldChangeNotification));
        Debug.LogWarning("StopButtonHandler.Execute()");

        // moreover, attempt to reset highlighted erroneous line if it was rendered before
        if (Methods.isHighlightedErroneousLineRendered)
        {
            Methods.CharacterlyHighlightLine(
                Methods.previouslyHighlightedErroneousLine,
                Methods.CodeAreaInputField.text,
                Utilities.Constants.CodeTextNormalHighlightColorLighter
            );

            Methods.isHighlightedErroneousLineRendered = false;
        }

        // if there are highlighted erroneous states...
        Methods.ResetHSHighlights();
    }

    IEnumerator ResetCompletelyUntilPlayDone(bool changeNotification = true)
    {
        
        if (changeNotification)
        {
            Methods.ChangeNotificationFieldText("SYS: Stopped animation process.");
        }
            

        // Nodes are only reset here when a new file was loaded since the last stop. The flag is
        // cleared a few lines below.
        if (Methods.loadedNewFile == true)
        {
            Methods.ResetNodes();
        }

        Methods.isPausedHighlighting = false;
        Methods.isPlayFinished = false;
        Methods.loadedNewFile = false;
        Methods.HidePlayErrorDialog();
        Methods.ResetWarningLineHighlight();
        Methods.currentLineErroneous = false;

        // Removes a single newline character per stop. Each extra call removes one more.
        Methods.RemoveOneNewLineCharacterFromCodesArea();

        Methods.ResetHSHighlights();

        yield return null;
    }

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Methods.isPlayButtonActive)
        {
            unselectableButtonLayer.SetActive(true);
        }
        else
        {
            unselectableButtonLayer.SetActive(false);
        }
    }
}
