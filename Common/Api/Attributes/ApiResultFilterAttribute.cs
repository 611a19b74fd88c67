using Common.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Common.Api.Attributes
{
    /// <summary>
    /// Every answer of an API controller becomes an ApiResult sent with its own status: an
    /// ApiResult the action returned keeps its body and gets StatusCode as the HTTP status; any
    /// other object or status result is wrapped in one; a BadRequestException thrown by the
    /// action answers 400 with its message.
    /// </summary>
    public class ApiResultFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext context)
        {
            if (context.Exception is BadRequestException exception && !context.ExceptionHandled)
            {
                context.Result = new ObjectResult(new ApiResult(false, StatusCodes.Status400BadRequest, exception.Message))
                {
                    StatusCode = StatusCodes.Status400BadRequest
                };
                context.ExceptionHandled = true;
            }
        }

        public override void OnResultExecuting(ResultExecutingContext context)
        {
            switch (context.Result)
            {
                case ObjectResult { Value: ApiResult apiResult } objectResult:
                    objectResult.StatusCode = apiResult.StatusCode;
                    break;
                case ObjectResult objectResult:
                    var status = objectResult.StatusCode ?? StatusCodes.Status200OK;
                    var wrapped = status < 400
                        ? (ApiResult)new ApiResult<object>(true, status, objectResult.Value)
                        : new ApiResult(false, status, ApiResult.MessageOf(objectResult.Value));
                    context.Result = new ObjectResult(wrapped) { StatusCode = status };
                    break;
                case StatusCodeResult statusResult:
                    context.Result = new ObjectResult(new ApiResult(statusResult.StatusCode < 400, statusResult.StatusCode))
                    {
                        StatusCode = statusResult.StatusCode
                    };
                    break;
            }
            base.OnResultExecuting(context);
        }
    }
}
