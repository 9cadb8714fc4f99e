using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GoToLineButtonHandler : MonoBehaviour, IButtonHandler
{
    private GoToLineErrorLineManager GoToLineErrorLineManager;


    private TMP_InputField goToLineInputField;
    private Utilities.Methods Methods;
    private HighlightScrollSyncFixer HighlightScrollSyncFixer;

    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        if (Methods.isPauseButtonActive)
        {
            return;
        }

        Methods.PerformNotificationHighlightFix();

        // Must run first: it re-validates the input and returns true only when no warning or error
        // is left.
        // Empty input or any remaining alert makes the click do nothing.
        if(GoToLineErrorLineManager.NotifyNewGoToLineClick() && goToLineInputField.text != "")
        {
            // During unpaused play the jump goes through the play state. Otherwise the error flag
            // is cleared and the line is highlighted directly.
            if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
            {
                Methods.GoToLineDuringPlay(int.Parse(goToLineInputField.text));
                Methods.SetIsFromNotificationHighlight(false);
            }
            else
            {
                Methods.currentLineErroneous = false;
                Methods.GoToLineWithoutPlay(int.Parse(goToLineInputField.text));
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        goToLineInputField = GameObject.FindWithTag("Go To Line InputField").GetComponent<TMP_InputField>();
        
        GoToLineErrorLineManager =
            GameObject.FindWithTag("Error Line InputField").GetComponent<GoToLineErrorLineManager>();
        
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        HighlightScrollSyncFixer = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<HighlightScrollSyncFixer>();
    }
}
