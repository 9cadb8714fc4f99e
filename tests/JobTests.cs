/*
 * Drives the example scene the way a user would. The constructor builds it, runs one frame so the
 * scripts wake and start, and gives standard input an empty reader so any file dialog answers
 * Cancel. Each test passes command strings such as "click", "type", "select", "key" and "frames"
 * to Program.Run, one frame after each, then reads the result back from the scene by object name.
 * Answer must come before the command that opens a dialog, since the stub dialog reads its one
 * line at that moment.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

/// <summary>
/// Each job through the example's scene and commands, as a user types them.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The lines are joined by a backslash and an n as two characters, so the code fits on one
    /// command line; the save test shows they reach the file as real newlines.
    /// </summary>
    private const string Code = "int a = 5;\\nint *p = &a;\\n*p = 9;";

    public JobTests()
    {
        Scene.Build();
        Engine.RunFrame();
        // With an empty reader ReadLine gives null, which the stub dialog turns into "", that is
        // Cancel.
        Console.SetIn(new StringReader(""));
    }

    /// <summary>
    /// Runs the commands, each followed by one frame, as the example does.
    /// </summary>
    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// The dialog reads and trims one line, so the newline ends the answer; an empty path is
    /// Cancel.
    /// </summary>
    private static void Answer(string path) => Console.SetIn(new StringReader(path + "\n"));

    /// <summary>
    /// GameObject.Find skips inactive objects, so this throws on a hidden field instead of giving
    /// its text.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<TMP_InputField>().text;

    /// <summary>
    /// Transform.Find looks only at direct children, active or not.
    /// </summary>
    private static float DarkenerAlpha(string button) =>
        GameObject.Find(button).transform.Find("Button Darkener").GetComponent<Image>().color.a;

    /// <summary>
    /// False both for a deactivated object and for one destroyed and gone from the scene.
    /// </summary>
    private static bool Shown(string name) => GameObject.Find(name) != null;

    private static int HighlightedLine() => Text("Line Highlight InputField").Count(c => c == '\n') + 1;

    private static string[] Nodes()
    {
        Transform nodes = GameObject.Find("Nodes").transform;
        return Enumerable.Range(0, nodes.childCount).Select(i => nodes.GetChild(i).GetComponent<TMP_InputField>().text).ToArray();
    }

    private static Methods Methods => GameObject.Find("GUI").GetComponent<Methods>();

    [Fact]
    public void CreditsOpenFlashFadeAndClose()
    {
        Run("click Credits Button");
        Assert.True(Shown("Credits Window"));
        // The click flashes the button's darkener to full alpha.
        Assert.Equal(1f, DarkenerAlpha("Credits Button"));

        // 70 frames at 1/60 s is about 1.17 s, by which time the flash has faded to zero.
        Run("frames 70");
        Assert.Equal(0f, DarkenerAlpha("Credits Button"));

        Run("click Credits Page Close Button");
        Assert.False(Shown("Credits Window"));
    }

    [Fact]
    public void SampleCodesOpenAndClose()
    {
        Run("click Load Preset File Button");
        Assert.True(Shown("Sample Codes Window"));

        Run("click Sample Codes Page Close Button");
        Assert.False(Shown("Sample Codes Window"));
    }

    [Fact]
    public void LoadFileFillsTheCodeAndCancelKeepsIt()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "int a;\nint *p = &a;\n*p = 2;");

        Run("click Load Custom File Button");
        Assert.Equal(1f, DarkenerAlpha("Load Custom File Button"));
        // Set before Yes, since the open dialog reads its line when Yes is clicked.
        Answer(path);
        Run("click Yes Button");
        Assert.Equal("int a;\nint *p = &a;\n*p = 2;", Text("Code InputField"));
        // One number per code line, three here.
        Assert.Equal("1\n2\n3", Text("Newline InputField"));
        Assert.True(Shown("Successful Import Dialog Image"));
        Assert.False(Shown("Confirmation Dialog"));

        // 150 frames are 2.5 s; after another 150 the dialog has closed.
        Run("frames 150");
        Assert.Equal("<color=#ffffffff>File loaded.</color>", Text("File Loaded Text"));
        Run("frames 150");
        Assert.False(Shown("Successful Import Dialog Image"));

        // An empty answer cancels, so the code from the earlier load stays.
        Answer("");
        Run("click Load Custom File Button", "click Yes Button");
        Assert.Equal("int a;\nint *p = &a;\n*p = 2;", Text("Code InputField"));
        File.Delete(path);
    }

    [Fact]
    public void SaveWritesTheCodeAndCancelWritesNothing()
    {
        // GetTempFileName creates the file, so a cancelled save shows as unchanged content, not a
        // missing file.
        string path = Path.GetTempFileName();
        Run("type Code InputField = " + Code);
        Answer(path);
        Run("click Save to File Button");
        Assert.Equal("int a = 5;\nint *p = &a;\n*p = 9;", File.ReadAllText(path));

        Run("type Code InputField = int b;");
        // Cancel: the file keeps the first save although the code now reads "int b;".
        Answer("");
        Run("click Save to File Button");
        Assert.Equal("int a = 5;\nint *p = &a;\n*p = 9;", File.ReadAllText(path));
        File.Delete(path);
    }

    [Fact]
    public void NextAndPreviousStayWithinTheLines()
    {
        Run("type Code InputField = " + Code, "click Next Button", "click Next Button");
        Assert.Equal(2, HighlightedLine());

        Run("click Next Button", "click Next Button");
        Assert.Equal(3, HighlightedLine());
        Assert.Equal("SYS: Next Button: line 3.", Text("Notification InputField"));

        Run("click Previous Button", "click Previous Button", "click Previous Button");
        Assert.Equal(1, HighlightedLine());
    }

    [Fact]
    public void GoToLineByButtonAndEnterWithItsWarnings()
    {
        Run("type Code InputField = " + Code, "type Go To Line InputField = 2", "click Go To Line");
        Assert.Equal(2, HighlightedLine());

        // Return acts as Go To while the field is selected.
        Run("type Go To Line InputField = 3", "select Go To Line InputField", "key Return");
        Assert.Equal(3, HighlightedLine());

        // Typing alone checks the number: 0 and a lone minus are not lines, and 9 is past the
        // three lines.
        Run("type Go To Line InputField = 0");
        Assert.Equal("WARNING: Line 0 does not exist!", Text("Error Line InputField"));
        Run("type Go To Line InputField = -");
        Assert.Equal("WARNING: Line - does not exist!", Text("Error Line InputField"));
        Run("type Go To Line InputField = 9");
        Assert.Equal("WARNING: Exceeds line 3! (max)", Text("Error Line InputField"));
        Run("click Go To Line");
        Assert.Equal(3, HighlightedLine());

        Run("type Code InputField = int a;\\na = null;\\nint b;", "click Play Button", "type Go To Line InputField = 3", "click Go To Line");
        Assert.Equal("<color=#ff0000>ERROR: Cannot go to line 3!</color>", Text("Error Line InputField"));

        Run("type Go To Line InputField = -");
        // Calling Execute directly with "-" gives the ERROR form, not the WARNING shown while
        // typing.
        GameObject.Find("Go To Line").GetComponent<GoToLineButtonHandler>().Execute();
        Assert.Equal("<color=#ff0000>ERROR: Line - does not exist!", Text("Error Line InputField"));
    }

    [Fact]
    public void PlayPauseStopAndAFailingLine()
    {
        Run("type Code InputField = " + Code, "click Play Button");
        // Play shows the first line's node at once, and the next one within 100 frames.
        Assert.Equal(new[] { "Level 0: a = 5" }, Nodes());

        Run("frames 100");
        Assert.Equal(new[] { "Level 0: a = 5", "Level 1: p = &a" }, Nodes());

        // Pause holds the nodes through 200 frames; Previous and Next then step one line each by
        // hand.
        Run("click Pause Button", "frames 200");
        Assert.Equal(new[] { "Level 0: a = 5", "Level 1: p = &a" }, Nodes());

        Run("click Previous Button");
        Assert.Equal(new[] { "Level 0: a = 5" }, Nodes());
        Assert.Equal("SYS: Previous Button: line 1.", Text("Notification InputField"));
        Run("click Next Button", "frames 200");
        Assert.Equal(new[] { "Level 0: a = 5", "Level 1: p = &a" }, Nodes());

        Run("click Play Button", "frames 100");
        Assert.Equal(new[] { "Level 0: a = 9", "Level 1: p = &a" }, Nodes());

        Run("click Stop Button");
        Assert.Equal("SYS: Stopped animation process.", Text("Notification InputField"));
        Assert.False(Methods.isPlayButtonActive);

        Run("type Code InputField = int a;\\na = null;", "click Play Button", "frames 100");
        Assert.Equal("<color=#ff776e>ERROR: line 2: cannot assign null to int variable</color>", Text("Notification InputField"));
        Assert.Contains(Constants.CodeHighlightInvisibleMarkdownTextPart1Warning, Text("Line Highlight InputField"));
        Assert.True(Shown("Error Import Dialog Image"));
        Run("frames 400");
        Assert.False(Shown("Error Import Dialog Image"));
        Assert.True(Methods.isPlayButtonActive);

        // ForceExecute(false) stops play as Stop does but keeps the error notification.
        GameObject.Find("Stop Button").GetComponent<StopButtonHandler>().ForceExecute(false);
        Assert.False(Methods.isPlayButtonActive);
        Assert.Equal("<color=#ff776e>ERROR: line 2: cannot assign null to int variable</color>", Text("Notification InputField"));

        Run("click Play Button", "frames 100", "click Stop Button");
        Assert.False(Shown("Error Import Dialog Image"));
    }

    [Fact]
    public void SceneStartsFadedWhiteAndHidden()
    {
        // Builds the scene again so a colour can be changed before its first frame; that frame
        // resets it to opaque white.
        Scene.Build();
        GameObject.Find("GoToDialog - Main").GetComponent<Image>().color = new Color(1f, 0f, 0f, 0.5f);
        Engine.RunFrame();

        Assert.Equal(new Color(1f, 1f, 1f, 1f), GameObject.Find("GoToDialog - Main").GetComponent<Image>().color);
        // Every darkener starts clear, and every window and dialog starts hidden.
        Assert.All(new[] { "Stop Button", "Next Button", "Credits Button", "Save to File Button" }, button => Assert.Equal(0f, DarkenerAlpha(button)));
        Assert.All(new[] { "Credits Window", "Sample Codes Window", "Confirmation Dialog", "Successful Import Dialog Image", "Error Import Dialog Image" },
            name => Assert.False(Shown(name)));
    }
}
