/*
 * Action filter that answers with a 400 carrying model errors when an action's Entity argument is
 * missing, null or not in ValidSettingsEntity.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc;

namespace InStore.CommunicationHub.Middleware
{
    public class SettingsEntityFilter : ActionFilterAttribute
    {
        public List<string> ValidSettingsEntity = ["Items"];

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            if (context.ActionArguments.TryGetValue("Entity", out var entity) && entity != null)
            {
                // The match is case-sensitive on the argument's string form, so items is rejected
                // while Items passes; the second error lists the accepted values joined by commas.
                if (!ValidSettingsEntity.Contains(entity.ToString()!))
                {
                    context.ModelState.AddModelError("Error", "Invalid Entity ");
                    context.ModelState.AddModelError("ValidParameter", string.Join(',', ValidSettingsEntity));
                }
            }
            else
            {
                context.ModelState.AddModelError("Error", "Entity Parameters is required");
            }
            if (!context.ModelState.IsValid)
            {
                context.Result = new BadRequestObjectResult(context.ModelState);
            }

            base.OnActionExecuting(context);
        }
    }
}
