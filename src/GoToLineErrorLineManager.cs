using UnityEngine;
using TMPro;


/// <summary>
/// Handles events regarding the GoToLineInputField and acts as a go-between for Go To Line errors.
/// </summary>
public class GoToLineErrorLineManager : MonoBehaviour
{
    public Sprite RedMainGoToDialog;
    public Sprite RedFinisherGoToDialog;
    public Sprite WhiteMainGoToDialog;
    public Sprite WhiteFinisherGoToDialog;
    public Sprite NoneDialog;

    /// <summary>
    /// UpdateDialogType matches these strings; any other value shows NoneDialog.
    /// </summary>
    private const string NO_ERROR_TYPE = "none";
    private const string ERROR_TYPE = "error";
    private const string WARNING_TYPE = "warning";

    private bool hasError; // indicates if it has an error or not

    private TMP_InputField errorLineInputField; // used for general indication of error, that is called "alert/warning line inputfield" in code
    private TMP_InputField goToLineInputField;

    private int currentGoToLineNumber; // used in get Current Go To Line count

    private int decimalLength;



    private Utilities.Methods Methods;

    private RectTransform FinisherDialogTransform;

    private UnityEngine.UI.Image MainDialogImage;
    private UnityEngine.UI.Image FinisherDialogImage;

    // Start is called before the first frame update
    void Start()
    {
        goToLineInputField = GameObject.FindWithTag("Go To Line InputField").GetComponent<TMP_InputField>();
        errorLineInputField = GameObject.FindWithTag("Error Line InputField").GetComponent<TMP_InputField>();

        MainDialogImage = GameObject.FindGameObjectWithTag("GoToDialog - Main").GetComponent<UnityEngine.UI.Image>();
        FinisherDialogImage = GameObject.FindGameObjectWithTag("GoToDialog - Finisher").GetComponent<UnityEngine.UI.Image>();

        FinisherDialogTransform = GameObject.FindGameObjectWithTag("GoToDialog - Finisher").GetComponent<RectTransform>();

        goToLineInputField.onValueChanged.AddListener(OnInputValueChanged); // for instant correction

        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();

        CheckForAlerts(); // initially, there is a warning since empty
    }

    /// <summary>
    /// Method that notifies the next go to line click throughout the script
    /// </summary>
    public bool NotifyNewGoToLineClick()
    {
        hasError = false; // each time you click, error checker starts from false

        // Alerts must run before errors, because CheckForErrors turns any alert text left here
        // into an error.
        CheckForAlerts(); // for the instant 0 bugger, upon clicking, it makes it MIN instead of 1
        CheckForErrors();
        if(Methods.isPlayButtonActive) 
        {
            CheckForStateCountOverflow();
        }

        // True only when every check left the alert field empty.
        return errorLineInputField.text == "";
    }

    private void OnInputValueChanged(string str) // for instant 0 bugfix
    {
       


        CheckForAlerts();
    }

    private void UpdateDialogType(string type)
    {
        MainDialogImage.sprite = type == GoToLineErrorLineManager.ERROR_TYPE 
            ? RedMainGoToDialog 
            : type == GoToLineErrorLineManager.WARNING_TYPE 
                ? WhiteMainGoToDialog 
                : NoneDialog;

        FinisherDialogImage.sprite = type == GoToLineErrorLineManager.ERROR_TYPE
            ? RedFinisherGoToDialog
            : type == GoToLineErrorLineManager.WARNING_TYPE
                ? WhiteFinisherGoToDialog
                : NoneDialog;
    }

    private void CheckForErrors()
    {
        // error case 1. no line = 0. Solved at alert field because makes it too late

        // error case 2. cannot exceed directly for 1.0f < playfinisher released / clicked while playing

        if (errorLineInputField.text != "")
        {
            // Any warning from CheckForAlerts is upgraded to an error here. For example, input "0"
            // becomes "ERROR: Line 0 does not exist!".
            errorLineInputField.text = "<color=#ff0000>ERROR: Line " + goToLineInputField.text + " does not exist!";
            hasError = true;

            UpdateDialogType(GoToLineErrorLineManager.ERROR_TYPE);
        }
    }

    private void CheckForStateCountOverflow()
    {
        // This local shadows the field of the same name. Empty input and a lone "-" count as 0.
        int.TryParse(goToLineInputField.text, out int currentGoToLineNumber);

        // Skipped if an error is already set, so the first message stays. Example: with 12 states,
        // input 15 is rejected.
        if (!hasError && currentGoToLineNumber > Methods.currentStateCount)
        {
            errorLineInputField.text = "<color=#ff0000>ERROR: Cannot go to line " + goToLineInputField.text + "!</color>";
            hasError = true;

            UpdateDialogType(GoToLineErrorLineManager.ERROR_TYPE);
        }
    }

    private void CheckForAlerts()
    {
        // early if and check
        if (goToLineInputField.text == "0" || goToLineInputField.text == "-")
        {
            // "0" and a lone "-" are handled first, since int.Parse would throw on "-".
            errorLineInputField.text = "WARNING: Line " + (goToLineInputField.text == "" ? "0" : goToLineInputField.text) + " does not exist!";
            UpdateDialogType(GoToLineErrorLineManager.WARNING_TYPE);
            return;
        }

        // Empty text counts as 0 and passes with no alert.
        currentGoToLineNumber = (goToLineInputField.text == "") ? 0 : int.Parse(goToLineInputField.text);

        // Example: with 20 lines, input 25 shows "WARNING: Exceeds line 20! (max)".
        if (currentGoToLineNumber > Methods.GetCurrentLineCount())
        {
            errorLineInputField.text = "WARNING: Exceeds line " + Methods.GetCurrentLineCount() + "! (max)";
            UpdateDialogType(GoToLineErrorLineManager.WARNING_TYPE);
        }

        else if (currentGoToLineNumber < 0)
        {
            errorLineInputField.text = "WARNING: Line " + goToLineInputField.text + " does not exist!";
            UpdateDialogType(GoToLineErrorLineManager.WARNING_TYPE);
        }
        else
        {
            errorLineInputField.text = "";
            UpdateDialogType(GoToLineErrorLineManager.NO_ERROR_TYPE);
        }
    }
}
