/*
 * Holds shared settings used across the app: cursor hotspots and textures, hex color strings,
 * rich-text highlight fragments, line-classification and validity codes, numbered error codes with
 * two parallel message lists, animation delays, layout numbers and the tutorial slide text. Almost
 * everything is static, so other code reads it through the class name without needing an instance.
 * The one runtime step is Start, which copies cursor textures assigned to a scene instance into
 * the static texture fields, so those statics stay null until that Start has run. The error code
 * fields and the error lists are linked only by position, which the two lookup methods rely on.
 */
using UnityEngine;

namespace Utilities {

    /// <summary>
    /// Derives from MonoBehaviour only so that Unity calls Start on an attached instance; the
    /// static members can be read whether or not any instance exists.
    /// </summary>
    public class Constants : MonoBehaviour {
        /// <summary>
        /// A const rather than static readonly, so it is fixed when the code is built and can be
        /// used where a constant expression is required.
        /// </summary>
        public const CursorMode DefaultCursorMode = CursorMode.Auto;
        /// <summary>
        /// Normal and Null share one hotspot, and Click and Clicked share another, so changing one
        /// of a pair does not change its partner.
        /// </summary>
        public static readonly Vector2 NormalCursorHotSpot = new Vector2(8.37f, 2.5f);
        public static readonly Vector2 ClickCursorHotSpot = new Vector2(10.58f, 2.5f);
        public static readonly Vector2 ClickedCursorHotSpot = new Vector2(10.58f, 2.5f);
        public static readonly Vector2 CaretCursorHotSpot = new Vector2(0f, 6.5f);
        public static readonly Vector2 NullCursorHotSpot = new Vector2(8.37f, 2.5f);
        /// <summary>
        /// Static copies filled by Start from the matching instance fields below; any read before
        /// that Start returns null.
        /// </summary>
        public static Texture2D NormalCursorTexture;
        public static Texture2D ClickCursorTexture;
        public static Texture2D CaretCursorTexture;
        public static Texture2D ClickedCursorTexture;
        public static Texture2D NullCursorTexture;

        /// <summary>
        /// Like most fields here, this is a mutable static rather than a const, so any code can
        /// reassign it at runtime and every later reader sees the new value.
        /// </summary>
        public static int CodesAreaCharLimit = 17;

        /// <summary>
        /// Two hex digits kept as a string; the same two digits end CodeTextNormalHighlightColor
        /// and LineNumberNormalHighlightColor.
        /// </summary>
        public static string MaxHexOpacityValue = "ad";
        /// <summary>
        /// Matches the 35 entries of SlideDescription, but nothing ties the two together, so adding
        /// or removing a slide means updating this value by hand.
        /// </summary>
        public static int MaxSlidesCount = 35;
        public static int TigersharkSlideReveal = 10;
        public static string SystemBracketColor = "#f5e964";
        public static string ErrorNotificationColor = "#ff776e";
        public static string ErrorColor = "#ff6347";
        public static string CorrectColor = "#4cff42";
        public static string TextPopupGreenColor = "#14781b";
        public static string WarningColor = "#fcba03";
        public static string HTMLHREFColor = "#4572ff";
        public static string BlueFontColor = "#7ac3fa";
        /// <summary>
        /// These three use eight-digit colors whose last two digits set alpha, unlike the six-digit
        /// font colors around them.
        /// </summary>
        public static string HSLHSHighlightColor = "#7ac3fa90";
        public static string HSRHSHighlightColor = "#be6fde70";
        public static string HSErrorHighlightColor = "#fa7a7a90";
        public static string YellowFontColor = "#faea3c";
        public static string PurpleFontColor = "#ff52f6";
        public static string HighlightedButtonColor = "#d7ca75ff";

        public static string CodeTextNormalHighlightColor = "#d43417ad";
        public static string CodeTextNormalHighlightColorLighter = "#d434176d";
        public static string LineNumberNormalHighlightColor = "#600000ad";

        /// <summary>
        /// Each Part1 opens a mark tag with a six-digit color but leaves out the closing '&gt;',
        /// and the matching Part2 supplies it. Concatenating Part1 and Part2 directly yields a
        /// complete tag.
        /// </summary>
        public static string LineHighlightInvisibleMarkdownTextPart1 = "<mark=#000000";
        public static string LineHighlightInvisibleMarkdownTextPart1Error = "<mark=#ff0000";
        public static string LineHighlightInvisibleMarkdownTextPart1Warning = "<mark=#ff6600";
        /// <summary>
        /// The filler text is drawn in #ffffff00, which has alpha 00, so it takes up width while
        /// only the mark background shows. Three filler characters are used for line highlights.
        /// </summary>
        public static string LineHighlightInvisibleMarkdownTextPart2 = "><color=#ffffff00>123</color></mark>";
        public static string CodeHighlightInvisibleMarkdownTextPart1 = "<mark=#c0ad1e";
        public static string CodeHighlightInvisibleMarkdownTextPart1Error = "<mark=#ff0000";
        public static string CodeHighlightInvisibleMarkdownTextPart1Warning = "<mark=#de874e";
        /// <summary>
        /// Eighteen filler characters are used for code highlights, so this bar is wider than the
        /// three-character line highlight.
        /// </summary>
        public static string CodeHighlightInvisibleMarkdownTextPart2 = "><color=#ffffff00>123456789012345678</color></mark>";
        /// <summary>
        /// Each pair holds an X position in x and a width in y, chosen by how many digits the item
        /// count has. From one bracket to the next, X rises by about 6.9 and then 6.6, and width
        /// grows by about 13.8 and then 13.2.
        /// </summary>
        public static readonly Vector2 PosXAndWidth_ItemLessThan10 = new Vector2(-108.1598f, 86.201f);
        public static readonly Vector2 PosXAndWidth_ItemLessThan100 = new Vector2(-101.2651f, 99.9904f);
        public static readonly Vector2 PosXAndWidth_ItemLessThan1000 = new Vector2(-94.65764f, 113.2053f);

        /// <summary>
        /// Line kinds are compared as strings. InvalidLineCase has three characters while the
        /// others have four, so code must compare whole values rather than fixed-length prefixes.
        /// </summary>
        public static string DeclarationCase = "DECL";
        public static string AssignmentCase = "ASSI";
        public static string DeclaredAssignmentCase = "BOTH";
        public static string CommentLineCase = "CMNT";
        public static string EmptyLineCase = "NONE";
        public static string InvalidLineCase = "ERR";
        /// <summary>
        /// The lexical and syntactic flags share the same "t" and "f" values, so a lexical result
        /// compares equal to the syntactic constant of the same truth value.
        /// </summary>
        public static string LexicallyValid = "t";
        public static string LexicallyInvalid = "f";
        public static string SyntacticallyValid = "t";
        public static string SyntacticallyInvalid = "f";

        /// <summary>
        /// These marker strings are compared by value. Changing one changes what every comparison
        /// against it matches.
        /// </summary>
        public static string ErrorAddressDeclared = "I_&V?";
        public static string ErrorDirectValueDeclared = "I_DV?";
        public static string ErrorNumberDeclared = "I_NV?";
        public static string AddressValue = "&var";
        public static string DereferenceOperation = "*(!)";
        public static string NumericalValue = "num!";
        public static string VariableValue = "var!";
        /// <summary>
        /// These two strings differ only in their first character, so a check that looks only at a
        /// suffix cannot tell them apart.
        /// </summary>
        public static string InaccessibleAddressCode = "qwertyuiopasdfghjklzxcvbnm,.;";
        public static string NoObtainableVariableReference = "1wertyuiopasdfghjklzxcvbnm,.;";
        /// <summary>
        /// Declared const, unlike the fields around it, so it can appear in switch case labels. It
        /// differs from NoSuchVariableReturnType only in its first character.
        /// </summary>
        public const string CancelledOperationIdentifier = "4sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1";
        public const string NoSuchVariableReturnType = "0sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1";
        public static string NoSuchValueBecauseNonExistent = "!!!!";
        /// <summary>
        /// The three fading rates work out to 0.0075, 0.0155 and 0.015; the faster dialog rate is a
        /// little over twice the normal one.
        /// </summary>
        public static float DialogFadingRate = 7.50f / 1000;
        public static float FasterDialogFadingRate = 15.50f / 1000;
        public static float ButtonFadingRate = 15.00f / 1000;

        /// <summary>
        /// Order matters: the entry at index k belongs to error code k + 1, so GetErrorName depends
        /// on this list matching the numbered fields below.
        /// </summary>
        public static System.Collections.Generic.List<string> ErrorList = new() {
            "VariableAlreadyExistent",
            "ValueNotParseableInt",
            "VariableDoesNotExist",
            "TriedAccessingNullRHSValue",
            "InvalidLevelAccess_LHS",
            "LHSResultsToInaccessibleValue",
            "InvalidLevelAccess_RHS",
            "NullRHSValue",
            "ReservedLHSVariableNameError",
            "ReservedRHSVariableNameError",
            "CannotAssignNullToIntVariable",
            "MaxVariableCountReachedError",
            "RHSResultsToInaccessibleValue",
            "CannotAssignValueToLiteralValue",
        };
        /// <summary>
        /// Runs parallel to ErrorList, with the same fourteen errors in the same order. An
        /// insertion in one list must be mirrored in the other, or every later code maps to the
        /// wrong message.
        /// </summary>
        public static System.Collections.Generic.List<string> ErrorListSimplified = new() {
            "variable already exists",
            "value not parseable as int",
            "variable does not exist",
            "accessed a null address",
            "invalid level access (LHS)",
            "LHS results to inaccessible value",
            "invalid level access (RHS)",
            "null RHS value",
            "cannot use a reserved name (LHS)",
            "cannot use a reserved name (RHS)",
            "cannot assign null to int variable",
            "max variable count reached",
            "RHS results to inaccessible value",
            "LHS references a literal value! Operation invalid.",
        };

        /// <summary>
        /// Codes start at 1 and run to 14. For example, NullRHSValue is 8, which reads index 7 of
        /// ErrorList, "NullRHSValue", and index 7 of ErrorListSimplified, "null RHS value".
        /// </summary>
        public static int VariableAlreadyExistent = 1;
        public static int ValueNotParseableInt = 2;
        public static int VariableDoesNotExist = 3;
        public static int TriedAccessingNullRHSValue = 4;
        public static int InvalidLevelAccess_LHS = 5;
        public static int LHSResultsToInaccessibleValue = 6;
        public static int InvalidLevelAccess_RHS = 7;
        public static int NullRHSValue = 8;
        public static int ReservedLHSVariableNameError = 9;
        public static int ReservedRHSVariableNameError = 10;
        public static int CannotAssignNullToIntVariable = 11;
        public static int MaxVariableCountReachedError = 12;
        public static int RHSResultsToInaccessibleValue = 13;
        public static int CannotAssignValueToLiteralValue = 14;
        /// <summary>
        /// 404 lies outside 1 to 14, so passing it to either lookup method throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int NotFound = 404;
        public static int MaxNodesPerLevel = 6; // Maximum node count per level
        /// <summary>
        /// Static initializers run in textual order, so MaxNodesPerLevel is already 6 here.
        /// Reassigning MaxNodesPerLevel later does not update this field or distance.
        /// </summary>
        public static int MaxVariablesPerLevel = MaxNodesPerLevel; // Maximum variable count per level
        public static float nodeArrowPointDistanceVariable = -40f; // LVP gameObject line.z
        public static float nodeArrowPointDistancePointer = -27f; // LVP gameObject line.z
        public static int TypeVariable = 0;
        public static int TypePointer = 1;
        public static Vector3 TypeVariableInitialPosition = new Vector3(-9f, 164.6f, 0f);
        public static Vector3 TypePointerInitialPosition = new Vector3(0, 154.775f, 0f);
        /// <summary>
        /// Worked once at class initialization as 440 / 6, which is about 73.33. The 440f literal
        /// keeps this a float division instead of an integer one.
        /// </summary>
        public static float distance = 440f / (MaxNodesPerLevel);

        public static readonly string[] ArrowButtonNames = {"Previous Button", "Next Button"};

        /// <summary>
        /// Evaluated left to right as (60 / 15) / 60 = 4 / 60, which is about 0.0667.
        /// </summary>
        public static float MaximumClicksPerSecond = 60.0f / 15.00f / 60.00f;

        public static string BlackLineColor = "#000000";
        public static string RedLineColor = "#ff0000";
        public static string GreenLineColor = "#00ff00";
        public static string BlueLineColor = "#1077b1";
        public static string PurpleLineColor = "#9c10b1";
        public static string OrangeLineColor = "#ed880c";
        public static string DarkerGreenLineColor = "#119811";
        /// <summary>
        /// Eight zero digits give a fully transparent color; the invisible highlight and
        /// StateInvisible below reuse this value.
        /// </summary>
        public static readonly string InvisibleColor = "#00000000";

        /// <summary>
        /// Both are zero, so code using either one waits no extra time.
        /// </summary>
        public static readonly float playDelay = 0.0f; // for existing code
        public static readonly float noDelay = 0.0f; // for existing code
        /// <summary>
        /// Most delays are tenths of a second written as fractions: 1.65 here, then 1.15, then 3.5.
        /// lineSuccessDelayLonger is 3.5 + 3 = 6.5, and the uninitialized-value delay is 4.7.
        /// </summary>
        public static readonly float lineShowDelay = 16.5f / 10.00f;
        public static readonly float lineShowDelayExtension = 11.5f / 10.00f;
        public static readonly float noExecutableLineDelay = 2.0f;
        public static readonly float lineSuccessDelay = 35.0f / 10.00f;
        public static readonly float lineSuccessDelayLonger = 35.0f / 10.00f + 3.0f; // plus 3 seconds
        public static readonly float lineSuccessDelayUninitializedValue = 47.0f / 10.00f; // 0.7 seconds to move and blend later on
        public static readonly float findingLHSDelay = 4.0f;
        public static readonly float findingRHSDelay = 4.0f;
        public static readonly float checkingLevelsDelay = 4.3f;
        public static readonly float errorDelay = 3.5f;

        /// <summary>
        /// All eight highlight colors share the final alpha digits 94, so they blend equally over
        /// what lies beneath.
        /// </summary>
        public static readonly string ActiveLevelTitleBarHighlightColorLHS = "#191FD694";
        public static readonly string ActiveContentBarHighlightColorLHS = "#B6BEFF94";
        public static readonly string ActiveLevelTitleBarHighlightColorRHS = "#B300C094";
        public static readonly string ActiveContentBarHighlightColorRHS = "#D191F594";
        public static readonly string CorrectLevelTitleBarHighlightColor = "#39D61994";
        public static readonly string CorrectContentBarHighlightColor = "#CAFFB694";
        public static readonly string ErroneousLevelTitleBarHighlightColor = "#D6191B94";
        public static readonly string ErroneousContentBarHighlightColor = "#FAA19D94";
        public static readonly string InvisibleHighlightColor = InvisibleColor;

        /// <summary>
        /// The State aliases copy their source strings once at initialization. Later reassigning a
        /// mutable source such as BlueLineColor does not change StateLHS.
        /// </summary>
        public static readonly string StateInvisible = InvisibleColor;
        public static readonly string StateLHS = BlueLineColor;
        public static readonly string StateRHS = PurpleLineColor;
        public static readonly string StateErroneous = RedLineColor;
        public static readonly string StateCorrect = GreenLineColor;
        public static readonly string StateActiveLHS = ActiveLevelTitleBarHighlightColorLHS;
        public static readonly string StateActiveRHS = ActiveLevelTitleBarHighlightColorRHS;

        /// <summary>
        /// Save outcomes are ordered as failure -1, cancel 0 and success 1, so a result greater
        /// than zero means success.
        /// </summary>
        public static readonly int SaveFailure = -1;
        public static readonly int SaveCancel = 0;
        public static readonly int SaveSuccess = 1;

        /// <summary>
        /// Instance fields meant to be set on the component in the Unity Inspector; they are read
        /// only once, when Start copies them into the static fields.
        /// </summary>
        public Texture2D NormalCursorTextureReference;
        public Texture2D ClickCursorTextureReference;
        public Texture2D ClickedCursorTextureReference;
        public Texture2D CaretCursorTextureReference;
        public Texture2D NullCursorTextureReference;

        public static readonly bool ShowObsoleteDialog = false;

        /// <summary>
        /// Converts a one-based code to a zero-based index without a range check. Code 1 returns
        /// "VariableAlreadyExistent", while code 0 or anything above 14 makes the List indexer
        /// throw.
        /// </summary>
        public static string GetErrorName(int errorCode) {

            int k = errorCode - 1;

            return ErrorList[k];
        }

        /// <summary>
        /// Uses the same indexing as GetErrorName but reads the short message list. For example,
        /// code 12 reads index 11, "max variable count reached".
        /// </summary>
        public static string GetErrorNameSimplified(int errorCode) {

            int k = errorCode - 1;

            return ErrorListSimplified[k];
        }

        /// <summary>
        /// Unity calls Start once, before the component's first Update. If several Constants
        /// components are present, the static textures hold whatever the last Start to run
        /// assigned.
        /// </summary>
        public void Start() {

            NormalCursorTexture = NormalCursorTextureReference;
            ClickCursorTexture = ClickCursorTextureReference;
            CaretCursorTexture = CaretCursorTextureReference;
            ClickedCursorTexture = ClickedCursorTextureReference;
            NullCursorTexture = NullCursorTextureReference;
        }

        /// <summary>
        /// Each of the 35 slides is wrapped in a white rich-text color tag, so editing a slide's
        /// text must keep its opening and closing tags balanced.
        /// </summary>
        public static readonly string[] SlideDescription = {

            "<color=#ffffff>Hello there! I am ObdaRen, " +
                    "the developer of this application. " +
                    "Let me give you a comprehensive " +
                    "run-through on how to use this " +
                    "software. (I also drew these " +
                    "drawings. Enjoy!)</color>",

            "<color=#ffffff>This, on the left side, is the codes area. This is where you will put your code. " +
            "Pretty basic, right?</color>",

            "<color=#ffffff>This, on the middle, is the level visualization pane. This is similar to a box-and-pointer diagram, " +
            "but they are organized according to their variable's levels.</color>",

            "<color=#ffffff>This, on the right side, is the box-and-pointer diagram pane. This is the usual way we draw C pointers on paper, " +
            "but this time, it's dynamically-created!</color>",

            "<color=#ffffff>These two panes look similar, right? Well, they are, but there is a reason why I implemented them like this. " +
            "I will explain why.</color>",

            "<color=#ffffff>Drawing pointers usually do not require a specific format, but I realized that, for understanding these concepts, " +
            "it is best to organize them vertically according to their levels (like the 3rd image).</color>",

            "<color=#ffffff>This way, you'll easily see if there is any pointer level issues. Using this format, a pointer can only point to the " +
            "level directly on their right - nothing more, nothing less.</color>",

            "<color=#ffffff>On a more mathematical side, a level 2 pointer can only point to a level (2-1) = level 1 pointer. On a general note, " +
            "if n-1 > 0, then level (n) pointing to level (n-1) is valid.</color>",

            "<color=#ffffff>On the flip side, with this logic, level (n) pointing to anything aside from level (n-1) is invalid. " +
            "Do also note the exception that level 0 (variables) cannot 'point' to any pointers, since it should not contain any address.</color>",

            "<color=#ffffff>This sort of level-based organization that I discussed is literally the level visualization pane (LVP), " +
            "but only much more colorful and interesting to look than mere paper drawings!</color>",

            "<color=#ffffff>The Box-and-pointer Diagram Pane (BDP) on the other hand is merely an illustration on how " +
            "you'd usually draw them on paper. Thus the 'white' background and 'black' ink!</color>",

            "<color=#ffffff>In order to use this program, you need to put C codes in the codes pane area. There are 3 possible " +
            "formats for this, which I will discuss in the next slides. </color>",

            "<color=#ffffff>The 1st format involves variable initialization without initially declared values. This program " +
            "supports up to level 3 pointers only.</color>",

            "<color=#ffffff>The 2nd format involves variable initialization with initially declared values. Declared values can be " +
            "a pointer, address, another variable, or another value.</color>",

            "<color=#ffffff>The last format involves value modifications. The LHS supports the following: variable, pointers, and derefencing " +
            "(**y = 100;). The RHS supports these too, plus addresses and literal values.</color>",

            "<color=#ffffff>This application has 4 main limitations. The first is the fact that it only supports the aforementioned 3 formats.</color>",

            "<color=#ffffff>Secondly, this application does not support any form of arithmeticor binary operations. It only allows constant int values.</color>",

            "<color=#ffffff>Thirdly, since this project is based on a custom C# interpreter I made for this project, it does not support loops and other " +
            "built-in functions.</color>",

            "<color=#ffffff>Lastly, this software only supports int datatypes. Custom datatypes and typical datatypes such as characters, strings, " +
            "floats, or doubles are not supported.</color>",

            "<color=#ffffff>Those are the restrictions of the codes you are allowed to put on the codes pane.</color>",

            "<color=#ffffff>Once you are done with your code, click on the play button to start the animations. " +
            "If there are any syntactical/lexical errors, they will be highlighted for you to fix!</color>",

            "<color=#ffffff>Once playing successfully without lexical/syntactical errors, the illustrations will be visualized in their " +
            "appropriate panes!</color>",

            "<color=#ffffff>You can pause the animations by clicking on the pause button. This will stop the animation from playing " +
            "so you can study the level visualization or box-and-pointer diagram panes.</color>",

            "<color=#ffffff>The stop button ultimately stops the animations. This allows you to edit the codes, reset the animations, and" +
            " start from the very beginning.</color>",

            "<color=#ffffff>The 'previous' button allows you to go to the previous line. This essentially allows you to reset a specific line" +
            " so you can revisit the animations. Pretty useful, right?</color>",

            "<color=#ffffff>On the other hand, the 'next' button allows you to go to the next line. This allows you to skip the current line " +
            "to save time.</color>",

            "<color=#ffffff>This 'go-to-line' feature allows you to skip to a specific line! You will see that it will seamlessly animate to that " +
            "specific line.</color>",

            "<color=#ffffff>The 'load custom file' button allows you to load previously-saved C-pointer files (CPF). This is useful in case you want to " +
            "re-animate specific codes in the future!</color>",

            "<color=#ffffff>You need to make sure that the files you will select are CPF files. Otherwise, it would not be able to recognize your " +
            "file and the program will not work properly!</color>",

            "<color=#ffffff>The 'Load Sample Codes' button allows you to load sample codes for your reference. This will be important in case you want to " +
            "quickly see my program in action!</color>",

            "<color=#ffffff>Upon clicking the sample codes button, you will be met with these files. Simply click on the button of your preferred CPF file " +
            "for viewing, and it will load the file to the system.</color>",

            "<color=#ffffff>The 'Save Code to File' button allows you to save your current codes to a CPF file. This allows you to open your CPF files again " +
            "in the future!</color>",

            "<color=#ffffff>Finally, the 'Credits' button allows you to see the credits. Pretty straightforward!</color>",

            "<color=#ffffff>I wonder what information is under those mysterious darkened boxes. Only one way to find out!</color>",

            "<color=#ffffff>That's pretty much everything you need to know to use this application. The rest is up to you. Happy animating!</color>",
        };

        /// <summary>
        /// A negative marker value kept separate from the TypeVariable and TypePointer codes above.
        /// </summary>
        public static readonly int levelUnassigned = -100;
    }
}
