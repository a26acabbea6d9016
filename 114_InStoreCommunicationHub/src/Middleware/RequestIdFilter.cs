/*
 * Action filter that requires a RequestId header and rewrites it to a unique value before the
 * action runs; without the header, the action is replaced by a 400 response listing the model
 * errors.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace InStore.CommunicationHub.Middleware;

public class RequestIdFilter : ActionFilterAttribute
{
    public override void OnActionExecuting(ActionExecutingContext context)
    {
        if (context.HttpContext.Request.Headers.TryGetValue("RequestId", out var requestId))
        {
            var updatedValue = requestId.ToString();
            // Strips #, $, *, +, spaces and backslashes, then appends a 32-hex-digit GUID, so ab
            // c#1 becomes abc1 followed by the GUID.
            updatedValue = updatedValue.Replace("#", "").Replace("$", "").Replace("*", "")
                                        .Replace("+", "").Replace(" ", "").Replace("\\", "");
            updatedValue = updatedValue + Guid.NewGuid().ToString("N");
            context.HttpContext.Request.Headers["RequestId"] = updatedValue;
        }
        else
        {
            context.ModelState.AddModelError("Error", "Missing RequestId in Headers");
        }

        if (!context.ModelState.IsValid)
        {
            context.Result = new BadRequestObjectResult(context.ModelState);
        }

        base.OnActionExecuting(context);
    }
}
