/*
 * Adds an optional string header named RequestId to the generated OpenAPI description of two
 * actions, chosen by their controller and action route values. Every other operation passes
 * through unchanged.
 */
using System.Collections.Generic;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

public class AddHeaderOperationFilter : IOperationFilter
{
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        var descriptor = context.ApiDescription.ActionDescriptor;

        if ((descriptor.RouteValues["controller"] == "Order" && descriptor.RouteValues["action"] == "AddOrder") || 
            (descriptor.RouteValues["controller"] == "Settings" && descriptor.RouteValues["action"] == "GetEntity"))
        {
            // Parameters may be null for an operation, so a list is created first; otherwise Add
            // would throw.
            if (operation.Parameters == null)
            {
                operation.Parameters = new List<OpenApiParameter>();
            }

            operation.Parameters.Add(new OpenApiParameter
            {
                Name = "RequestId",
                In = ParameterLocation.Header,
                Required = false,
                Schema = new OpenApiSchema
                {
                    Type = "string",
                },
            });
        }
    }
}
