using UnityEngine;

/// <summary>
/// Closes the Credits window by deactivating it
/// </summary>
public class CreditPageCloseButtonHandler : MonoBehaviour, IButtonHandler
{

    private Utilities.Methods Methods;
    private GameObject CreditsWindow;

    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        CreditsWindow.SetActive(false);
    }

    /// <summary>
    /// Awake runs before any Start. CreditsWindow is private, so it is always looked up here by
    /// tag, and the lookup only finds an active window.
    /// </summary>
    private void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();

        if(CreditsWindow == null)
        {
            CreditsWindow = GameObject.FindGameObjectWithTag("Credits Window");
        }
    }
}
