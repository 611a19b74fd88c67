/*
 * The outcome of a sync step: a success flag, a message, a record count and a closing message.
 */
namespace ViewModels.SyncDbViewmodel
{
    public class SyncResult
    {
        /// <summary>
        /// Leaves both messages null and the count at 0, whereas the other constructor sets
        /// FinalMessage to empty when it is omitted.
        /// </summary>
        public SyncResult() { }

        public SyncResult(bool isSuccess, string message, long countRecords = 0, string finalMessage = "")
        {
            IsSuccess = isSuccess;
            Message = message;
            CountRecords = countRecords;
            FinalMessage = finalMessage;
        }

        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public long CountRecords { get; set; }
        public string FinalMessage { get; set; }
    }
}
