/*
 * Loads code from a chosen file in two steps. Execute resets the cursor, sets isFromLoadFile,
 * shows a confirmation dialog and marks the button active. EffectivelyExecuteLoadButton reads the
 * file and, unless the read was cancelled, clears the editor state, fills the code field and runs
 * the text. In both cases it then fixes line numbers, clears the line highlight and keeps
 * resetting nodes until play starts.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TMPro;


/// <summary>
/// Responsible for the loading files from drive and sets up the captured codes on the 
/// editing/running area.
/// </summary>
public class LoadCustomFileButtonHandler : MonoBehaviour, IButtonHandler
{
    private GameObject successDialog;
    private GameObject errorDialog;
    private GameObject cancelDialog;
    private CursorMode cursorMode;

    private TMP_InputField codeInputField;

    private LineNumberTextManager NewlineManagerScript;
    private Utilities.Methods Methods;

    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        Cursor.SetCursor(Utilities.Constants.NormalCursorTexture, Utilities.Constants.NormalCursorHotSpot, cursorMode);

        Methods.isFromLoadFile = true;
        Methods.ShowConfirmationDialog();
        Methods.SetNonPPSButtonActive(name);
    }

    public void EffectivelyExecuteLoadButton()
    {
        Cursor.SetCursor(Utilities.Constants.NormalCursorTexture, Utilities.Constants.NormalCursorHotSpot, cursorMode);


        string loadOutput = Methods.SelectFileAndGetText();
        // A cancelled selection returns CancelledOperationIdentifier instead of text; the dialogs
        // only show when ShowObsoleteDialog is set.
        if (loadOutput == Utilities.Constants.CancelledOperationIdentifier)
        {
            if (Utilities.Constants.ShowObsoleteDialog)
            {
                cancelDialog.SetActive(true);
            }
        }
        else
        {
            Methods.loadedNewFile = true;
            if (Utilities.Constants.ShowObsoleteDialog)
            {
                successDialog.SetActive(true);
            }

            // Editor state and nodes are cleared before the new text is assigned and passed to
            // ExecuteString.
            Methods.ResetCodeArea();
            Methods.ResetNodes();
            codeInputField.text = loadOutput;
            Methods.ResetGoToLineInputText();
            Methods.ResetActivePPSButtons();
            Methods.ExecuteString(loadOutput);
            Methods.ShowFileLoadDialog();
        }

        // Looked up on first use and then kept.
        if (NewlineManagerScript == null)
        {
            NewlineManagerScript = GameObject.FindWithTag("Newline InputField").GetComponent<LineNumberTextManager>();
        }

        NewlineManagerScript.FixLineNumbers();

        // Attempt to reset highlighted line if it was rendered before. Refer to GoToLine.cs, too!
        Methods.ResetLinearlyHighlightLine();

        StartCoroutine(ResetNodesUntilPlayFinish());
    }

    /// <summary>
    /// Calls ResetNodes once per frame while play is inactive and ends on the first frame play is
    /// active; every load starts another such loop.
    /// </summary>
    IEnumerator ResetNodesUntilPlayFinish()
    {
        while(Methods.isPlayButtonActive == false) {
            Methods.ResetNodes();
            yield return null;
        }
    }

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        codeInputField = GameObject.FindWithTag("Code InputField").GetComponent<TMP_InputField>();
        // The button needs children with exactly these names.
        successDialog = transform.Find("Success Dialog").gameObject;
        errorDialog = transform.Find("Error Dialog").gameObject;
        cancelDialog = transform.Find("Cancel Dialog").gameObject;
    }
}
