/*
 * Runs C-like pointer lines through a fresh CodeExecutor and checks its snapshots and errors. Run
 * picks each line's case from its text and passes the line's index, and it does not stop at a
 * failing line. Each case starts from the same three declarations, a, p and pp, each one pointer
 * level above the last.
 */
using System.Linq;
using Utilities;
using Xunit;

/// <summary>
/// The memory rules: CodeExecutor runs each line against State, as Methods.ExecuteString joins them.
/// </summary>
public class MemoryTests
{
    private static readonly string[] Declarations = { "int a = 5;", "int *p = &a;", "int **pp = &p;" };

    private static CodeExecutor Run(params string[] lines)
    {
        var executor = new CodeExecutor();
        for (int index = 0; index < lines.Length; index++)
        {
            string line = lines[index];
            // For example "int *p = &a;" is a declaration with assignment, "int *q;" a
            // declaration, and "**pp = 7;" an assignment.
            string type = !line.StartsWith("int") ? Constants.AssignmentCase
                : line.Contains('=') ? Constants.DeclaredAssignmentCase : Constants.DeclarationCase;
            executor.ExecuteString(line, type, index);
        }
        return executor;
    }

    /// <summary>
    /// Reads from the first level that holds the variable.
    /// </summary>
    private static string Value(State state, string variable) =>
        state.levels.First(level => level.Contains(variable)).GetVariableValue(variable);

    [Fact]
    public void ProgramRunsLineByLineAndEachSnapshotKeepsItsValues()
    {
        var executor = Run(Declarations.Concat(new[] { "**pp = 7;", "int b = *p;", "p = &b;", "int *q;" }).ToArray());

        Assert.True(executor.success);
        // One snapshot per line, seven here; stateList[2] follows "int **pp", so a is still 5 and
        // becomes 7 only at index 3, through pp to p to a.
        Assert.Equal(7, executor.stateCount);
        Assert.Equal("5", Value(executor.stateList[2], "a"));
        Assert.Equal("7", Value(executor.stateList[3], "a"));
        Assert.Equal("7", Value(executor.stateList[4], "b"));
        Assert.Equal("&a", Value(executor.stateList[4], "p"));
        Assert.Equal("&b", Value(executor.stateList[5], "p"));
        Assert.Equal("null", Value(executor.stateList[6], "q"));
        // p and q, both single pointers, share level 1.
        Assert.Equal(2, executor.stateList[6].levels[1].count);
    }

    /// <summary>
    /// The -1 comes from three stars on the two-level pp; 99999999999 is past int's 2147483647; the
    /// case ending in "g = 1" reports g missing because its declaration failed and Run kept going.
    /// </summary>
    [Theory]
    [InlineData("int *q;\n*q = 1;", "LHSResultsToInaccessibleValue", "LHS '*q' results to inaccessible value")]
    [InlineData("int *q;\na = *q;", "TriedAccessingNullRHSValue", "Expression '*q' refers to a null address")]
    [InlineData("p = 5;", "InvalidLevelAccess_LHS", "invalid level access (LHS). 1[LHS] ≠ 0[RHS]")]
    [InlineData("***pp = 1;", "InvalidLevelAccess_LHS", "invalid level access (LHS). -1[LHS] ≠ 0[RHS]")]
    [InlineData("p = &zz;", "InvalidLevelAccess_LHS", "invalid level access (LHS): '&zz' does not exist")]
    [InlineData("a = **p;", "InvalidLevelAccess_RHS", "invalid level access (RHS)")]
    [InlineData("a = null;", "CannotAssignNullToIntVariable", "cannot assign null to int variable")]
    [InlineData("a = int;", "ReservedRHSVariableNameError", "cannot use a reserved name (RHS)")]
    [InlineData("a = 99999999999;", "ValueNotParseableInt", "value not parseable as int")]
    [InlineData("int int;", "ReservedLHSVariableNameError", "cannot use a reserved name (LHS)")]
    [InlineData("int b;\nint c;\nint d;\nint e;\nint f;\nint g;", "MaxVariableCountReachedError", "max variable count reached")]
    [InlineData("int b;\nint c;\nint d;\nint e;\nint f;\nint g;\ng = 1;", "VariableDoesNotExist", "variable 'g' not found")]
    public void BrokenRuleFailsWithItsCode(string lines, string errorName, string notification)
    {
        var executor = Run(Declarations.Concat(lines.Split('\n')).ToArray());

        Assert.False(executor.success);
        Assert.Equal(errorName, Constants.GetErrorName(executor.errorCode));
        Assert.Equal(notification, executor.notification);
    }

    /// <summary>
    /// *(&amp;a) takes a's address and follows it back to 5; **(&amp;pp) follows pp to p and gives
    /// p's value, &amp;a.
    /// </summary>
    [Theory]
    [InlineData("*p = 8;", "a", "8")]
    [InlineData("**pp = 8;", "a", "8")]
    [InlineData("*pp = &a;", "p", "&a")]
    [InlineData("int b = *p;", "b", "5")]
    [InlineData("int b = **pp;", "b", "5")]
    [InlineData("int b = *(&a);", "b", "5")]
    [InlineData("int *r = **(&pp);", "r", "&a")]
    public void DereferencesFollowTheAddresses(string line, string variable, string value)
    {
        var executor = Run(Declarations.Append(line).ToArray());

        Assert.True(executor.success);
        // stateList[^1] is the snapshot after the added line.
        Assert.Equal(value, Value(executor.stateList[^1], variable));
    }
}
