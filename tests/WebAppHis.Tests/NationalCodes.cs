namespace WebAppHis.Tests;

/// <summary>
/// Valid national codes (the check digit of the last place), a new one for each call of the run.
/// </summary>
public static class NationalCodes
{
    private static int _serial = 100;

    public static string New()
    {
        var nine = (Interlocked.Increment(ref _serial) * 7919).ToString("000000000");
        var remainder = Enumerable.Range(0, 9).Sum(i => (nine[i] - '0') * (10 - i)) % 11;
        return nine + (remainder < 2 ? remainder : 11 - remainder);
    }
}
