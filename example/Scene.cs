/*
 * Builds the GUI in code: one object tagged "GUI" carries Methods and Constants, and the input
 * fields, buttons, dialogs, level layers and node container are wired into Methods' fields and the
 * buttons' onClick listeners. Make creates, parents and tags each object. Button adds the Button
 * component and, on request, a darkener child and a fader. Handler adds a handler component and
 * subscribes its Execute. Scripts look up some of these objects by tag in their own code, as
 * LineNumberTextManager does with "Code InputField", so those tags must match the lookups exactly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utilities;

/// <summary>
/// The host's part: builds in code the scene that the scripts look up by name and tag, in place
/// of Unity's scene file.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Starts an empty scene and fills it; the first frame then wakes the scripts.
    /// </summary>
    public static void Build()
    {
        Engine.NewScene();

        var gui = Make("GUI", null, "GUI");
        var methods = gui.AddComponent<Methods>();
        var constants = gui.AddComponent<Constants>();
        // Each cursor reference gets its own new texture, so none of the five is left null.
        constants.NormalCursorTextureReference = new Texture2D();
        constants.ClickCursorTextureReference = new Texture2D();
        constants.ClickedCursorTextureReference = new Texture2D();
        constants.CaretCursorTextureReference = new Texture2D();
        constants.NullCursorTextureReference = new Texture2D();

        // This tag must stay "Code InputField", because LineNumberTextManager finds the code field
        // through FindWithTag on it in Start.
        var codeField = Make("Code InputField", null, "Code InputField");
        methods.CodeAreaInputField = codeField.AddComponent<TMP_InputField>();
        codeField.AddComponent<HighlightScrollSyncFixer>();
        // Both highlight fields are children of the code field. Methods writes their text padded
        // with newlines so that the mark lands on the chosen code line.
        methods.LineHighlightInputField = Field("Line Highlight InputField", codeField);
        methods.CharacterHighlightInputField = Field("Character Highlight InputField", codeField);
        methods.NotificationInputField = Field("Notification InputField", null);
        // This field's text is rewritten by LineNumberTextManager with one number per line of the
        // code field whenever the code changes.
        Field("Newline InputField", null, "Newline InputField").gameObject.AddComponent<LineNumberTextManager>();

        var goToLineField = Field("Go To Line InputField", null, "Go To Line InputField");
        // IntegerNumber restricts the go-to-line field to whole numbers.
        goToLineField.contentType = TMP_InputField.ContentType.IntegerNumber;
        methods.GoToLineInputField = goToLineField;
        var errorLineField = Field("Error Line InputField", null, "Error Line InputField");
        var errorLineManager = errorLineField.gameObject.AddComponent<GoToLineErrorLineManager>();
        // Every sprite reference of the error-line manager gets a new Sprite, so none of the five
        // is null.
        errorLineManager.RedMainGoToDialog = new Sprite();
        errorLineManager.RedFinisherGoToDialog = new Sprite();
        errorLineManager.WhiteMainGoToDialog = new Sprite();
        errorLineManager.WhiteFinisherGoToDialog = new Sprite();
        errorLineManager.NoneDialog = new Sprite();
        // Each dialog part is named and tagged with the same string and gets an Image for
        // ImageToWhiteOnStart to work on.
        foreach (var tag in new[] { "GoToDialog - Main", "GoToDialog - Finisher" })
        {
            var dialog = Make(tag, null, tag);
            dialog.AddComponent<Image>();
            dialog.AddComponent<ImageToWhiteOnStart>();
        }
        // This button has no darkener, so it gets no "Button Darkener" child and no
        // ButtonHighlightFader. Its tag is set afterwards because Make leaves it "Untagged".
        var goToLineButton = Button("Go To Line", null, false);
        goToLineButton.tag = "Go To Line";
        // The Enter-key handler receives the same error-line manager, the Go To Line button's
        // handler and the field it sits on.
        var enterKeyHandler = goToLineField.gameObject.AddComponent<GoToLineEnterKeyEventHandler>();
        enterKeyHandler.GoToLineErrorLineManager = errorLineManager;
        enterKeyHandler.GoToLineButtonHandler = Handler<GoToLineButtonHandler>(goToLineButton);
        enterKeyHandler.GoToLineInputField = goToLineField;

        // Play gets no handler component: its listener calls SetActivePPSButton("Play Button")
        // directly, which starts a new play or resumes a paused one.
        Button("Play Button", null, false).GetComponent<Button>().onClick.AddListener(() => methods.SetActivePPSButton("Play Button"));
        // Pause and Stop each get a separate root object as their unselectable layer.
        Handler<PauseButtonHandler>(Button("Pause Button", null, false)).unselectableButtonLayer = Make("Pause Button Layer", null);
        Handler<StopButtonHandler>(Button("Stop Button", null, true)).unselectableButtonLayer = Make("Stop Button Layer", null);
        Handler<PreviousButtonHandler>(Button("Previous Button", null, true));
        Handler<NextButtonHandler>(Button("Next Button", null, true));
        var loadButton = Button("Load Custom File Button", null, true);
        methods.LoadCustomFileButtonHandler = Handler<LoadCustomFileButtonHandler>(loadButton);
        var presetButton = Button("Load Preset File Button", null, true);
        var saveButton = Button("Save to File Button", null, true);
        Handler<SaveToFileButtonHandler>(saveButton);
        // The load and save buttons each get inactive Success, Error and Cancel dialog children,
        // six objects in all.
        foreach (var button in new[] { loadButton, saveButton })
        {
            foreach (var dialogName in new[] { "Success Dialog", "Error Dialog", "Cancel Dialog" })
                Make(dialogName, button).SetActive(false);
        }

        var creditsWindow = Make("Credits Window", null, "Credits Window");
        creditsWindow.AddComponent<SetHiddenAtStart>();
        Handler<CreditPageCloseButtonHandler>(Button("Credits Page Close Button", creditsWindow, true));
        Handler<CreditsButtonHandler>(Button("Credits Button", null, true)).CreditsWindow = creditsWindow;

        var sampleCodesWindow = Make("Sample Codes Window", null);
        sampleCodesWindow.AddComponent<SetHiddenAtStart>();
        // The close button hides its window through a listener instead of a handler component.
        Button("Sample Codes Page Close Button", sampleCodesWindow, true).GetComponent<Button>().onClick
            .AddListener(() => sampleCodesWindow.SetActive(false));
        // The preset button was created earlier alongside the other file buttons. Its handler is
        // added only here, once the window it needs exists.
        Handler<LoadPresetFileButtonHandler>(presetButton).sampleCodesWindow = sampleCodesWindow;

        var confirmationDialog = Make("Confirmation Dialog", null);
        confirmationDialog.AddComponent<SetHiddenAtStart>();
        // Yes and No call HideConfirmationDialog with true and false respectively; only Yes
        // continues a pending load.
        Button("Yes Button", confirmationDialog, false).GetComponent<Button>().onClick.AddListener(() => methods.HideConfirmationDialog(true));
        Button("No Button", confirmationDialog, false).GetComponent<Button>().onClick.AddListener(() => methods.HideConfirmationDialog(false));
        methods.ConfirmationDialog = confirmationDialog;

        var fileLoadDialog = Make("Successful Import Dialog Image", null);
        fileLoadDialog.AddComponent<Image>();
        // The rich-text tag colours the message opaque white.
        Field("File Loaded Text", fileLoadDialog).text = "<color=#ffffffff>File loaded.</color>";
        fileLoadDialog.AddComponent<DialogFader>();
        methods.FileLoadDialog = fileLoadDialog;

        var playErrorDialog = Make("Error Import Dialog Image", null);
        playErrorDialog.AddComponent<Image>();
        playErrorDialog.AddComponent<ImportDialogFader>();
        methods.PlayErrorDialog = playErrorDialog;

        // Four layers are made, named Level 0 to Level 3. ShowLine indexes LevelLayers by a State
        // level number, and State has exactly levels 0 to 3.
        methods.LevelLayers = Enumerable.Range(0, 4).Select(level => Make("Level " + level + " Layer", null).AddComponent<Image>()).ToArray();
        // ShowLine fills this container with one child per variable of the shown snapshot and
        // empties it again for the next line.
        methods.NodesContainer = Make("Nodes", null).transform;
    }

    /// <summary>
    /// A null parent leaves the object at the scene root, and every object gets a tag, "Untagged"
    /// by default.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    private static TMP_InputField Field(string name, GameObject parent, string tag = "Untagged") =>
        Make(name, parent, tag).AddComponent<TMP_InputField>();

    /// <summary>
    /// A button; one with a darkener has the "Button Darkener" child and the highlight fader.
    /// </summary>
    private static GameObject Button(string name, GameObject parent, bool darkener)
    {
        var button = Make(name, parent);
        button.AddComponent<Button>();
        if (darkener)
        {
            var layer = Make("Button Darkener", button);
            layer.AddComponent<Image>();
            layer.AddComponent<ImageAlphaToZeroOnStart>();
            button.AddComponent<ButtonHighlightFader>();
        }
        return button;
    }

    /// <summary>
    /// Adds the handler, whose Execute the button's onClick calls.
    /// </summary>
    private static T Handler<T>(GameObject button) where T : Component, IButtonHandler, new()
    {
        // Subscribing Execute makes each click of the button call the handler. The handler is
        // returned so Build can set its fields afterwards.
        var handler = button.AddComponent<T>();
        button.GetComponent<Button>().onClick.AddListener(handler.Execute);
        return handler;
    }
}
