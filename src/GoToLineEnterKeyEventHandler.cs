using UnityEngine;
using TMPro;


public class GoToLineEnterKeyEventHandler : MonoBehaviour
{
    private bool currentlySelected;

    private Utilities.Methods Methods;
    private HighlightScrollSyncFixer HighlightScrollSyncFixer;

    public GoToLineErrorLineManager GoToLineErrorLineManager;
    public GoToLineButtonHandler GoToLineButtonHandler;
    public TMP_InputField GoToLineInputField;

    /// <summary>
    /// Focus is tracked so Enter triggers go-to-line only while this field is selected.
    /// </summary>
    private void OnSelectGoToLineTextField(string str)
    {
        currentlySelected = true;
    }

    private void OnDeselectGoToLineTextField(string str)
    {
        currentlySelected = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        GoToLineInputField.onSelect.AddListener(OnSelectGoToLineTextField);
        GoToLineInputField.onDeselect.AddListener(OnDeselectGoToLineTextField);

        HighlightScrollSyncFixer = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<HighlightScrollSyncFixer>();

        // Replaces any inspector reference with the object tagged "Go To Line".
        GoToLineButtonHandler = GameObject.FindWithTag("Go To Line").GetComponent<GoToLineButtonHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Methods.isPauseButtonActive)
        {
            return;
        }

        if (currentlySelected)
        {
            // Both main and keypad Enter count. GetKeyDown fires once per press, so holding the
            // key gives one jump.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) // is down since setting in opposite to true won't matter for the next method call anyway
            {
                GoToLineButtonHandler.Execute();
            }
        }
    }
}
