using UnityEngine;

/// <summary>
/// Handles the events of the pause button. Including, getting paused through active/deactive of isPause
/// and causing its parent object to change its image to the currently active pause image.
/// </summary>
public class PauseButtonHandler : MonoBehaviour, IButtonHandler
{
    public GameObject unselectableButtonLayer;

    private Utilities.Methods Methods;


    // Start is called before the first frame update
    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
    }

    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        // Pausing only applies while play is running. Otherwise the click is just logged and
        // nothing changes.
        if (Methods.isPlayButtonActive)
        {
            print("Pause button clicked!");
            Methods.SetActivePPSButton(name);
            
        }
        else
        {
            print("Pause button not runnable since not on play!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The blocking overlay is refreshed every frame, so it follows the play state without any
        // event wiring.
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
