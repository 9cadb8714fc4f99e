using UnityEngine;

/// <summary>
/// Responsible for the writing to the drive of the currently visible code to the code
/// editor/running container.
/// </summary>
public class SaveToFileButtonHandler : MonoBehaviour, IButtonHandler
{
    private Utilities.Methods Methods;
    private GameObject successDialog;
    private GameObject errorDialog;
    private GameObject cancelDialog;


    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        // Any status other than SaveSuccess or SaveCancel is treated as an error. Dialogs appear
        // only when ShowObsoleteDialog is set.
        int saveFileOutput = Methods.SaveFile();

        if (saveFileOutput == Utilities.Constants.SaveSuccess)
        {
            if (Utilities.Constants.ShowObsoleteDialog)
            {
                successDialog.SetActive(true);
            }

        }
        else if (saveFileOutput == Utilities.Constants.SaveCancel)
        {
            if (Utilities.Constants.ShowObsoleteDialog)
            {
                cancelDialog.SetActive(true);
            }
        }
        else
        {
            if (Utilities.Constants.ShowObsoleteDialog)
            {
                errorDialog.SetActive(true);
            }
        }
        // The button is marked clicked on every outcome, so its highlight flashes even on cancel.
        Methods.SetNonPPSButtonActive(name);
    }

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        successDialog = transform.Find("Success Dialog").gameObject;
        errorDialog = transform.Find("Error Dialog").gameObject;
        cancelDialog = transform.Find("Cancel Dialog").gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
