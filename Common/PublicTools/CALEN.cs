namespace PublicTools
{
    /// <summary>
    /// Base of the calendar views of the salary screens.
    /// </summary>
    public class CALEN
    {
    }
}
