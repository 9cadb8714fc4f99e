/*
 * Execute opens the sample codes window assigned in the Inspector and passes this object's name to
 * SetNonPPSButtonActive; Start finds Methods by the "GUI" tag.
 */
using UnityEngine;

public class LoadPresetFileButtonHandler : MonoBehaviour, IButtonHandler
{
    private Utilities.Methods Methods;
    public GameObject sampleCodesWindow;




    /// <summary>
    /// Executes this button
    /// </summary>
    public void Execute()
    {
        sampleCodesWindow.SetActive(true);
        Methods.SetNonPPSButtonActive(name);
    }

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
    }




}
