/*
 * Checks NationalCodeAttribute: a valid code, a changed last digit, repeated digits and a short
 * code.
 */
using Common.Attributes;
using Xunit;

namespace WebAppHis.Tests;

public class NationalCodeAttributeTests
{
    [Theory]
    [InlineData("0012345679", true)]
    [InlineData("0012345678", false)]
    [InlineData("1111111111", false)]
    [InlineData("12345", false)]
    public void ChecksTheCheckDigit(string code, bool valid)
    {
        Assert.Equal(valid, new NationalCodeAttribute().IsValid(code));
    }
}
