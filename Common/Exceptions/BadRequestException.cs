namespace Common.Exceptions
{
    /// <summary>
    /// A wrong input of an API call; ApiResultFilterAttribute answers it with 400 and the message.
    /// </summary>
    public class BadRequestException : Exception
    {
        public BadRequestException(string message) : base(message)
        {
        }
    }
}
