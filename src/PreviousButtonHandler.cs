using UnityEngine;

/// <summary>
/// Handles events of the Previous button. Including, setting isPreviousStateButtonClicked to true if
/// no other button is controlling, notifies other buttons in the event of a spam clicker.
/// </summary>
public class PreviousButtonHandler : MonoBehaviour, IButtonHandler
{
    private Utilities.Methods Methods;


    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        // Steps are ignored while paused with no play; a paused play steps below.
        if (Methods.isPauseButtonActive && !Methods.isPlayButtonActive)
        {
            return;
        }

        Methods.PerformNotificationHighlightFix();

        // While playing, the step goes through the animation. Otherwise the error flag is cleared
        // and the highlight moves directly.
        if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            Methods.SetExecutedButton("Previous Button");
            Methods.SetPreviousAnimation();
            Methods.SetNonPPSButtonActive(name);
        }
        else if (Methods.isPlayButtonActive && Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            Methods.SetExecutedButton("Previous Button");
            Methods.SetPreviousAnimation();
            Methods.SetNonPPSButtonActive(name);
        }
        else
        {
            Methods.currentLineErroneous = false;
            Methods.SetExecutedButton("Previous Button");
            Methods.HighlightPrevious();
            Methods.SetNonPPSButtonActive(name);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
