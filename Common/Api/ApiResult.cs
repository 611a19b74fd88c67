using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Common.Api
{
    /// <summary>
    /// The body of every answer of the API: whether it succeeded, its HTTP status and a message.
    /// ApiResultFilterAttribute answers with StatusCode as the HTTP status. An action without data
    /// returns Ok() and it turns into this.
    /// </summary>
    public class ApiResult
    {
        public bool IsSuccess { get; set; }
        public int StatusCode { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Message { get; set; }

        public ApiResult(bool isSuccess, int statusCode, string message = null)
        {
            IsSuccess = isSuccess;
            StatusCode = statusCode;
            Message = message;
        }

        public static implicit operator ApiResult(OkResult result) => new(true, StatusCodes.Status200OK);

        /// <summary>
        /// The text of an error value: the string itself, or the messages of the model state's
        /// errors ([ApiController]'s ValidationProblemDetails) joined.
        /// </summary>
        public static string MessageOf(object value) => value switch
        {
            null => null,
            string text => text,
            ValidationProblemDetails problem => string.Join(" | ", problem.Errors.SelectMany(e => e.Value)),
            _ => value.ToString()
        };
    }

    /// <summary>
    /// An answer with data: an action returns the data itself, Ok(data), or one of the errors.
    /// </summary>
    public class ApiResult<TData> : ApiResult
    {
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public TData Data { get; set; }

        public ApiResult(bool isSuccess, int statusCode, TData data, string message = null) : base(isSuccess, statusCode, message)
        {
            Data = data;
        }

        public static implicit operator ApiResult<TData>(TData data) => new(true, StatusCodes.Status200OK, data);

        public static implicit operator ApiResult<TData>(OkObjectResult result) => new(true, StatusCodes.Status200OK, (TData)result.Value);

        public static implicit operator ApiResult<TData>(BadRequestResult result) => new(false, StatusCodes.Status400BadRequest, default);

        public static implicit operator ApiResult<TData>(BadRequestObjectResult result) =>
            new(false, StatusCodes.Status400BadRequest, default, MessageOf(result.Value));

        public static implicit operator ApiResult<TData>(NotFoundResult result) => new(false, StatusCodes.Status404NotFound, default);
    }
}
