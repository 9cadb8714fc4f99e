/*
 * Checks a Methods component: the state count that ExecuteString leaves for small code samples,
 * and how DecrementHexadecimalValueUsingCustomValue subtracts from a two-digit hex string.
 */
using UnityEngine;
using Utilities;
using Xunit;

public class MethodsTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every case gets its own component.
    /// </summary>
    private readonly Methods methods = new GameObject("GUI").AddComponent<Methods>();

    [Theory]
    [InlineData("// note\n\n  int a;\nint *p = &a;\n*p = 3;\nint** pp=&p;\n\tint b = *(&a) ;\n**pp = null;", 8)]
    [InlineData("int a;\nfoo bar;\nint b;", 2)]
    [InlineData("int a;\ninta;\nint b;", 2)]
    [InlineData("int ****p;\nint b;", 1)]
    [InlineData("int a;\na = 5\nint b;", 2)]
    [InlineData("int a = 1 + 2;", 1)]
    [InlineData("int a;\na = null;\nint b;", 2)]
    public void ExecuteStringRunsEachLineKindAndStopsAfterTheFirstFailure(string code, int stateCount)
    {
        methods.ExecuteString(code);

        Assert.Equal(stateCount, methods.currentStateCount);
    }

    [Fact]
    public void HexadecimalAlphaIsLoweredAndFlooredAtZero()
    {
        // 0xff is 255, and 255 minus 3 is 252, written as "fc".
        Assert.Equal("fc", methods.DecrementHexadecimalValueUsingCustomValue("ff", 3));
        // 2 minus 3 would be -1, so the expected result is floored at "00".
        Assert.Equal("00", methods.DecrementHexadecimalValueUsingCustomValue("02", 3));
    }
}
