/*
 * Holds the GUI's shared operations and its play state: Scene.Build sets the references, buttons
 * call the public methods, and Update drives the play animation. Play runs the code area's text
 * through a fresh CodeExecutor, keeping each executed line's notification and the first failing
 * line. ShowLine then shows one line's snapshot at a time, rebuilding one node per variable under
 * NodesContainer and colouring the changed variable and its level layer. Update advances a line
 * every Constants.lineShowDelay seconds until play is paused, finished or stopped on the failing
 * line, while Next, Previous and go-to-line call ShowLine directly. Line highlights are overlay
 * fields whose text is padded with newlines down to the marked line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Utilities
{
    /// <summary>
    /// The shared operations of the GUI, on the object tagged "GUI": button flags, the code area
    /// and its highlights, files, and the play animation of the executed code. Its scene
    /// references are set by the scene.
    /// </summary>
    public class Methods : MonoBehaviour
    {
        /* scene references */

        public TMP_InputField CodeAreaInputField;
        public TMP_InputField LineHighlightInputField;
        public TMP_InputField CharacterHighlightInputField;
        public TMP_InputField NotificationInputField;
        public TMP_InputField GoToLineInputField;
        public GameObject ConfirmationDialog;
        public GameObject FileLoadDialog;
        public GameObject PlayErrorDialog;
        public Image[] LevelLayers;
        public Transform NodesContainer;
        /// <summary>
        /// HideConfirmationDialog calls this handler to continue a load after Yes.
        /// </summary>
        public LoadCustomFileButtonHandler LoadCustomFileButtonHandler;

        /* button flags, read by ButtonHighlightFader */

        public string activeArrowButton = "";
        public bool isLCFButtonActive, isLPFButtonActive, isSTFButtonActive, isCButtonActive;
        public bool isStopButtonHighlighted, isPreviousSlideButtonActive, isNextSlideButtonActive;

        /* play state */

        public bool isPlayButtonActive, isPauseButtonActive, isStopButtonActive;
        public bool currentLineErroneous, isFromLoadFile, loadedNewFile, isPausedHighlighting, isPlayFinished;
        public bool isHighlightedErroneousLineRendered;
        /// <summary>
        /// ShowLine records here the last line it showed as an error.
        /// </summary>
        public int previouslyHighlightedErroneousLine;
        /// <summary>
        /// This is copied from the executor after each run; ShowLine treats it as the last line
        /// that can be shown.
        /// </summary>
        public int currentStateCount;

        /// <summary>
        /// It is replaced by a new executor on every ExecuteString, so no variables carry over
        /// between plays.
        /// </summary>
        private CodeExecutor CodeExecutor = new CodeExecutor();
        /// <summary>
        /// Holds one entry per executed line, read at index line - 1. It stops at the failing line.
        /// </summary>
        private List<string> lineNotifications = new List<string>();
        /// <summary>
        /// This is 1-based; 0 means no line failed.
        /// </summary>
        private int erroneousLine;
        private int highlightedLine;
        private int shownLine;
        private float timeSinceLineShown;
        /// <summary>
        /// The button name that NotifyStep puts in its step message, set through SetExecutedButton.
        /// </summary>
        private string executedButton = "";
        private bool isFromNotificationHighlight;

        /* button flags */

        /// <summary>
        /// The flag of each non-PPS button name; the arrow buttons share activeArrowButton.
        /// </summary>
        private Dictionary<string, Action<bool>> ButtonFlags => new Dictionary<string, Action<bool>>
        {
            { "Load Custom File Button", value => isLCFButtonActive = value },
            { "Load Preset File Button", value => isLPFButtonActive = value },
            { "Save to File Button", value => isSTFButtonActive = value },
            { "Credits Button", value => isCButtonActive = value },
            { "Stop Button", value => isStopButtonHighlighted = value },
            { "Previous Slide Button", value => isPreviousSlideButtonActive = value },
            { "Next Slide Button", value => isNextSlideButtonActive = value },
        };

        public void SetNonPPSButtonActive(string name) => SetButtonFlag(name, true);

        public void SetNonPPSButtonInactive(string name) => SetButtonFlag(name, false);

        private void SetButtonFlag(string name, bool value)
        {
            // Arrow names are checked before the dictionary, which is rebuilt on every read of
            // ButtonFlags. Setting any arrow name inactive clears activeArrowButton, whichever
            // arrow was active, and an unknown name changes nothing.
            if (Constants.ArrowButtonNames.Contains(name))
                activeArrowButton = value ? name : "";
            else if (ButtonFlags.TryGetValue(name, out var setFlag))
                setFlag(value);
        }

        public void ResetImageAlphaValue(Image image) => SetImageAlpha(image, 1f);

        /// <summary>
        /// The result is clamped to 0..1; for example, alpha 0.3 with rate 0.5 gives 0.
        /// </summary>
        public void DecrementImageAlphaValue(Image image, float rate) => SetImageAlpha(image, Mathf.Clamp(image.color.a - rate, 0f, 1f));

        /// <summary>
        /// Color is a struct, so the copy is changed and then assigned back; setting image.color.a
        /// directly would not change the image.
        /// </summary>
        private static void SetImageAlpha(Image image, float alpha)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }

        /// <summary>
        /// Two hex digits lowered by amount, floored at "00".
        /// </summary>
        public string DecrementHexadecimalValueUsingCustomValue(string hex, int amount)
        {
            // The hex string is parsed as base 16, lowered and floored at 0, then written as two
            // lowercase digits. For example, "ff" with amount 16 gives "ef", and "1a" with 30
            // gives "00".
            return Math.Max(0, Convert.ToInt32(hex, 16) - amount).ToString("x2");
        }

        /* code area */

        public int GetCurrentLineCount() => CodeAreaInputField.text.Split('\n').Length;

        private void HighlightLine(int line, string markPart1)
        {
            highlightedLine = line;
            LineHighlightInputField.text = new string('\n', line - 1) + markPart1 + Constants.CodeHighlightInvisibleMarkdownTextPart2;
        }

        public void ResetLinearlyHighlightLine()
        {
            highlightedLine = 0;
            LineHighlightInputField.text = "";
        }

        public void ResetWarningLineHighlight()
        {
            // Only a highlight drawn with the warning mark is cleared; an ordinary step highlight
            // stays.
            if (LineHighlightInputField.text.Contains(Constants.CodeHighlightInvisibleMarkdownTextPart1Warning))
                ResetLinearlyHighlightLine();
        }

        public void HighlightNext() => StepHighlight(highlightedLine + 1);

        public void HighlightPrevious() => StepHighlight(highlightedLine - 1);

        private void StepHighlight(int line)
        {
            HighlightLine(Math.Clamp(line, 1, GetCurrentLineCount()), Constants.CodeHighlightInvisibleMarkdownTextPart1);
            NotifyStep(highlightedLine);
        }

        /// <summary>
        /// Unlike StepHighlight, this neither clamps the line nor sends a notification.
        /// </summary>
        public void GoToLineWithoutPlay(int line) => HighlightLine(line, Constants.CodeHighlightInvisibleMarkdownTextPart1);

        public void SetExecutedButton(string name) => executedButton = name;

        private void NotifyStep(int line) => ChangeNotificationFieldText("SYS: " + executedButton + ": line " + line + ".");

        /// <summary>
        /// Marks one line of text with an invisible copy of it, which sizes the mark.
        /// </summary>
        public void CharacterlyHighlightLine(int line, string text, string color)
        {
            CharacterHighlightInputField.text = string.Join("\n", text.Split('\n').Select((lineText, index) =>
                index == line - 1 ? "<mark=" + color + "><color=#ffffff00>" + lineText + "</color></mark>" : ""));
        }

        public void ChangeNotificationFieldText(string text) => NotificationInputField.text = text;

        public void ResetCodeArea()
        {
            CodeAreaInputField.text = "";
            ResetLinearlyHighlightLine();
            CharacterHighlightInputField.text = "";
        }

        public void ResetGoToLineInputText() => GoToLineInputField.text = "";

        public void RemoveOneNewLineCharacterFromCodesArea()
        {
            // Exactly one trailing newline is removed, and only if one is there.
            if (CodeAreaInputField.text.EndsWith("\n"))
                CodeAreaInputField.text = CodeAreaInputField.text.Substring(0, CodeAreaInputField.text.Length - 1);
        }

        /* files */

        public void ShowConfirmationDialog() => ConfirmationDialog.SetActive(true);

        /// <summary>
        /// The Yes and No buttons of the confirmation dialog. A confirmed load goes on with the
        /// load button's own work.
        /// </summary>
        public void HideConfirmationDialog(bool confirmed)
        {
            ConfirmationDialog.SetActive(false);
            // The pending-load flag is cleared before the load continues, so one confirmation
            // triggers only one load.
            if (confirmed && isFromLoadFile)
            {
                isFromLoadFile = false;
                LoadCustomFileButtonHandler.EffectivelyExecuteLoadButton();
            }
        }

        /// <summary>
        /// The text of the chosen .cpf file, or Constants.CancelledOperationIdentifier.
        /// </summary>
        public string SelectFileAndGetText()
        {
            string path = FileDialog.OpenFilePanel("Open a C pointer file", "cpf");
            // An empty path from the dialog counts as a cancel and returns the cancel identifier
            // in place of file text.
            return path == "" ? Constants.CancelledOperationIdentifier : File.ReadAllText(path);
        }

        /// <summary>
        /// Writes the code text to the chosen file: SaveSuccess, SaveCancel or SaveFailure.
        /// </summary>
        public int SaveFile()
        {
            string path = FileDialog.SaveFilePanel("Save the code to a C pointer file", "code", "cpf");
            if (path == "")
                return Constants.SaveCancel;
            try
            {
                File.WriteAllText(path, CodeAreaInputField.text);
                return Constants.SaveSuccess;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return Constants.SaveFailure;
            }
        }

        public void ShowFileLoadDialog() => FileLoadDialog.SetActive(true);

        /* running the code */

        private const string Name = @"[a-zA-Z]\w*";
        /// <summary>
        /// A right-hand side is null, a non-negative number, "&amp;name", a name with zero or more
        /// '*'s, or one or more '*'s on "(&amp;name)", as in "**(&amp;a)".
        /// </summary>
        private static readonly string RHS = $@"(null|\d+|&\s*{Name}|(\*\s*)*{Name}|(\*\s*)+\(\s*&\s*{Name}\s*\))";
        /// <summary>
        /// This matches "int" followed by one to three '*'s or at least one space, then a name and
        /// ';'. For example, "int a;", "int*p;" and "int * * pp;" match, but "int ****p;" does not.
        /// </summary>
        private static readonly Regex Declaration = new Regex($@"^int((\s*\*){{1,3}}|\s)\s*{Name}\s*;$");
        /// <summary>
        /// This matches a declaration with an initial value, such as "int *p = &amp;a;".
        /// </summary>
        private static readonly Regex DeclaredAssignment = new Regex($@"^int((\s*\*){{1,3}}|\s)\s*{Name}\s*=\s*{RHS}\s*;$");
        /// <summary>
        /// This matches a store into a name reached through any number of '*'s, such as "**pp = 5;"
        /// or "p = *q;".
        /// </summary>
        private static readonly Regex Assignment = new Regex($@"^(\*\s*)*{Name}\s*=\s*{RHS}\s*;$");

        private static string GetLineType(string line)
        {
            // Trimming accepts indented lines and a trailing '\r' left by CRLF files that were
            // split on '\n'. Comment lines are tested before the three patterns.
            line = line.Trim();
            if (line == "") return Constants.EmptyLineCase;
            if (line.StartsWith("//")) return Constants.CommentLineCase;
            if (Declaration.IsMatch(line)) return Constants.DeclarationCase;
            if (DeclaredAssignment.IsMatch(line)) return Constants.DeclaredAssignmentCase;
            if (Assignment.IsMatch(line)) return Constants.AssignmentCase;
            return Constants.InvalidLineCase;
        }

        /// <summary>
        /// Runs the code line by line on a new CodeExecutor, up to and with the first line that
        /// fails.
        /// </summary>
        public void ExecuteString(string code)
        {
            CodeExecutor = new CodeExecutor();
            lineNotifications = new List<string>();
            erroneousLine = 0;
            string[] lines = code.Split('\n');
            // Execution stops after the first failing line, and that failing line's notification
            // is kept. For example, with three lines where the second fails, two notifications are
            // stored and erroneousLine is 2. The executor receives the 0-based index.
            for (int index = 0; index < lines.Length && erroneousLine == 0; index++)
            {
                CodeExecutor.ExecuteString(lines[index], GetLineType(lines[index]), index);
                lineNotifications.Add(CodeExecutor.notification);
                if (!CodeExecutor.success)
                    erroneousLine = index + 1;
            }
            currentStateCount = CodeExecutor.stateCount;
        }

        /// <summary>
        /// A deep copy through the data contract serializer, so a stored snapshot never changes.
        /// </summary>
        public static T CreateDeepMemoryCopy<T>(T obj)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, obj);
            // The stream is rewound after writing; otherwise ReadObject would start at the end of
            // the stream.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }

        /* play, pause, stop */

        public void SetActivePPSButton(string name)
        {
            switch (name)
            {
                case "Play Button":
                    if (isPlayButtonActive && isPauseButtonActive)
                    {
                        isPauseButtonActive = false;
                        break;
                    }
                    isPlayButtonActive = true;
                    isPauseButtonActive = false;
                    isStopButtonActive = false;
                    // The code must run before ShowLine, which reads the new snapshots.
                    // isPlayFinished is cleared before ShowLine, so a run with no states ends at
                    // once as finished.
                    ExecuteString(CodeAreaInputField.text);
                    isPlayFinished = false;
                    ShowLine(1);
                    break;

                case "Pause Button":
                    isPauseButtonActive = !isPauseButtonActive;
                    break;

                case "Stop Button":
                    isPlayButtonActive = false;
                    isPauseButtonActive = false;
                    isStopButtonActive = true;
                    isStopButtonHighlighted = true;
                    // Stop clears the line highlight and the flags but leaves the nodes of the
                    // last shown line in place.
                    ResetLinearlyHighlightLine();
                    break;
            }
        }

        public void ResetActivePPSButtons()
        {
            isPlayButtonActive = false;
            isPauseButtonActive = false;
            isStopButtonActive = false;
        }

        void Update()
        {
            // The timer stops on pause, at the end, and on the failing line, because ShowLine sets
            // currentLineErroneous.
            if (!isPlayButtonActive || isPauseButtonActive || isPlayFinished || currentLineErroneous)
                return;
            timeSinceLineShown += Time.deltaTime;
            if (timeSinceLineShown >= Constants.lineShowDelay)
                ShowLine(shownLine + 1);
        }

        /// <summary>
        /// Shows line N of the play: its highlight, the nodes of its snapshot with the changed one
        /// coloured, and its notification; or its error when it is the line that failed.
        /// </summary>
        private void ShowLine(int line)
        {
            // The timer is reset before anything else, so the delay counts from this call even
            // when play ends here.
            timeSinceLineShown = 0f;
            if (line > currentStateCount)
            {
                isPlayFinished = true;
                ChangeNotificationFieldText("SYS: Finished animation process.");
                return;
            }
            shownLine = line;
            // erroneousLine is 0 when nothing failed and lines start at 1, so a successful run
            // never matches.
            currentLineErroneous = line == erroneousLine;

            State state = CodeExecutor.stateList[line - 1];
            // The nodes are rebuilt from scratch for every shown line, one per variable on every
            // level of the snapshot.
            ResetNodes();
            ResetHighlightLevelLayers();
            foreach (Level level in state.levels)
            {
                foreach (var (variable, value) in level.symbolicTable)
                    CreateNode(variable, level.level, value);
            }
            string changedVariable = CodeExecutor.changedList_details[line - 1].Item1;
            // A changed name found on no level colours nothing. Otherwise its node and the layer
            // of its level are marked, and that level is 0 to 3.
            Level changedLevel = state.levels.FirstOrDefault(level => level.Contains(changedVariable));
            if (changedLevel != null)
            {
                SetColor(NodesContainer.Find(changedVariable).GetComponent<Image>(), Constants.StateCorrect);
                SetColor(LevelLayers[changedLevel.level], Constants.CorrectLevelTitleBarHighlightColor);
            }

            if (currentLineErroneous)
            {
                HighlightLine(line, Constants.CodeHighlightInvisibleMarkdownTextPart1Warning);
                CharacterlyHighlightLine(line, CodeAreaInputField.text, Constants.CodeTextNormalHighlightColor);
                isHighlightedErroneousLineRendered = true;
                previouslyHighlightedErroneousLine = line;
                PlayErrorDialog.SetActive(true);
                ChangeNotificationFieldText("<color=" + Constants.ErrorNotificationColor + ">ERROR: line " + line + ": " + lineNotifications[line - 1] + "</color>");
                // This lets PerformNotificationHighlightFix clear the warning highlight later.
                isFromNotificationHighlight = true;
            }
            else
            {
                HighlightLine(line, Constants.CodeHighlightInvisibleMarkdownTextPart1);
                ChangeNotificationFieldText("SYS: line " + line + ": " + lineNotifications[line - 1]);
            }
        }

        public void SetNextAnimation() => StepAnimation(shownLine + 1);

        public void SetPreviousAnimation() => StepAnimation(Math.Max(1, shownLine - 1));

        private void StepAnimation(int line)
        {
            ShowLine(line);
            // For a normal line, the step message replaces ShowLine's line notification. The error
            // text and the finished text are left in place.
            if (!currentLineErroneous && !isPlayFinished)
                NotifyStep(line);
        }

        /// <summary>
        /// The line is not clamped: a line above currentStateCount ends the play with the finished
        /// message.
        /// </summary>
        public void GoToLineDuringPlay(int line) => ShowLine(line);

        public void PerformNotificationHighlightFix()
        {
            if (isFromNotificationHighlight)
            {
                ResetWarningLineHighlight();
                isFromNotificationHighlight = false;
            }
        }

        public void SetIsFromNotificationHighlight(bool value) => isFromNotificationHighlight = value;

        /* nodes and layers */

        private void CreateNode(string variable, int level, string value)
        {
            var node = new GameObject(variable);
            node.transform.SetParent(NodesContainer);
            SetColor(node.AddComponent<Image>(), Constants.StateInvisible);
            // The node is named after its variable so ShowLine can find it with
            // NodesContainer.Find. Its text reads, for example, "Level 1: p = &a".
            node.AddComponent<TMP_InputField>().text = "Level " + level + ": " + variable + " = " + value;
        }

        public void ResetNodes()
        {
            // Every child is destroyed, starting from the last.
            for (int index = NodesContainer.childCount - 1; index >= 0; index--)
                Destroy(NodesContainer.GetChild(index).gameObject);
        }

        public void ResetHSHighlights()
        {
            foreach (Image node in NodesContainer.GetComponentsInChildren<Image>())
                SetColor(node, Constants.StateInvisible);
        }

        public void ResetHighlightLevelLayers()
        {
            foreach (Image layer in LevelLayers)
                SetColor(layer, Constants.InvisibleHighlightColor);
        }

        public void HidePlayErrorDialog() => PlayErrorDialog.SetActive(false);

        private static void SetColor(Image image, string htmlColor)
        {
            // The parse result is ignored, so a colour string that fails to parse still assigns
            // whatever color TryParseHtmlString outputs.
            ColorUtility.TryParseHtmlString(htmlColor, out Color color);
            image.color = color;
        }
    }
}
