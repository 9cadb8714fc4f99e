using UnityEngine;


/// <summary>
/// Opens the Credits window
/// </summary>
public class CreditsButtonHandler : MonoBehaviour, IButtonHandler
{
    private Utilities.Methods Methods;


    public GameObject CreditsWindow;

    // Turns on the credits page
    private void OpenCreditsPage()
    {
        CreditsWindow.SetActive(true);
    }

   
    /// <summary>
    // Executes this button
    /// </summary>
    public void Execute()
    {
        OpenCreditsPage();
        // Marks this button as clicked so its highlight fader flashes it. Methods is only set in
        // Start, so Execute must not run before the first frame.
        Methods.SetNonPPSButtonActive(name);
    }

    // Start is called before the first frame update
    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
    }
}
