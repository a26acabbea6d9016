/*
 * Replaces the generated request body of one API operation in the Swashbuckle OpenAPI document
 * with a hand-written JSON example and a hand-built schema of an order. Swashbuckle calls Apply
 * once per operation while it builds the document. The filter reads only the operation id and
 * writes only RequestBody. The example text and the schema dictionary are separate literals.
 * Nothing ties them to the C# order type or to each other, so a field that is added, renamed or
 * retyped on the order must be changed in both places by hand for the documentation to stay
 * accurate.
 */
using System.Collections.Generic;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace InStore.CommunicationHub
{
    /// <summary>
    /// The class holds no fields and no state, so one instance can serve every call. Each Apply
    /// builds new example and schema objects, so no OpenApi object is shared between operations or
    /// between builds of the document. AddHeaderOperationFilter is declared in the global
    /// namespace, while this one sits in InStore.CommunicationHub. The two filters change different
    /// properties of an operation: that one changes Parameters and this one changes RequestBody.
    /// The order in which these two run therefore doesn't change the combined result for an
    /// operation they both match.
    /// </summary>
    public class AddRequestBodyExamplesFilter : IOperationFilter
    {
        /// <summary>
        /// Swashbuckle passes in an operation already filled from the action's signature, including
        /// any request body it generated. The method leaves the operation as it is unless
        /// OperationId equals "addOrder". That string comparison is ordinal and case-sensitive, so
        /// "AddOrder" doesn't match, and an operation whose id is null also falls through without
        /// error. As an example, for an operation with id "addOrder" the method ends with
        /// RequestBody holding exactly one media type, application/json. For any other id, nothing
        /// on the operation is touched and the document keeps whatever Swashbuckle and earlier
        /// filters produced.
        /// </summary>
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            // Here the filter matches on the operation id string, not on route values as
            // AddHeaderOperationFilter does. If that id is renamed, the override stops applying
            // without any error, while the action itself keeps working. The document then shows
            // the generated body again, without this example. Whatever assigns the operation id
            // and this literal must therefore change together. The two filters can also disagree
            // about which operation is the add-order one if the route and the id drift apart,
            // because each relies on its own key.
            if(operation.OperationId == "addOrder")
            {
                // This is a C# verbatim string. Each doubled quote becomes one quote in the text,
                // and the line breaks and indentation are kept exactly as written. OpenApiString
                // holds the whole text as one string value. It is not parsed or checked against
                // the schema below, so malformed JSON or a field missing from the schema would
                // still build and be emitted. Most values are defaults: 0001-01-01T00:00:00 is
                // DateTime.MinValue, counters are 0 and collections are empty. Some are not:
                // IsNewOrder is true, Number is -1, CoverCount and PartyId are 1, and
                // ManualSortPriority is 2147483647, which is int.MaxValue. TotalTime is written
                // out as an object of zeros.
                var exampleOrderApiModel = new OpenApiString(@"{
                    ""AdditionalData"": null,
                    ""Balance"": 0,
                    ""CellDestination"": 0,
                    ""Change"": 0,
                    ""Closed"": false,
                    ""ClosedByEmployeeId"": 0,
                    ""CloseTime"": ""0001-01-01T00:00:00"",
                    ""CoverCount"": 1,
                    ""CustomerAccountNumber"": null,
                    ""CustomerAssigned"": false,
                    ""CustomerAssignedTime"": ""0001-01-01T00:00:00"",
                    ""CustomerId"": ""00000000-0000-0000-0000-000000000000"",
                    ""CustomerIdentificationMethod"": 0,
                    ""CustomerMaskedAccountNumber"": null,
                    ""Delivery"": null,
                    ""Deposits"": [],
                    ""DepositTotal"": 0.0,
                    ""DestinationId"": 0,
                    ""Discounts"": [],
                    ""DiscountTotal"": 0.0,
                    ""Donations"": [],
                    ""EditCount"": 0,
                    ""EmailAddress"": null,
                    ""Entries"": [],
                    ""ExternalLoyaltyAccount"": null,
                    ""FirstCloseTime"": ""0001-01-01T00:00:00"",
                    ""FirstPaidTime"": null,
                    ""FirstSendTime"": ""0001-01-01T00:00:00"",
                    ""ManualSortPriority"": 2147483647,
                    ""FutureOrder"": null,
                    ""GiftCardTotal"": 0.0,
                    ""GrossSales"": 0.0,
                    ""Guid"": ""00000000-0000-0000-0000-000000000000"",
                    ""HasMovedItems"": false,
                    ""HasTaxFreeItems"": false,
                    ""IsEditing"": false,
                    ""IsFired"": false,
                    ""IsFutureOrder"": false,
                    ""IsNewOrder"": true,
                    ""IsLaneOrder"": false,
                    ""ItemSales"": 0.0,
                    ""LaneId"": 0,
                    ""LastSendTime"": ""0001-01-01T00:00:00"",
                    ""MarketingCampaignIds"": [],
                    ""ModifiedTime"": ""0001-01-01T00:00:00"",
                    ""Name"": """",
                    ""NextUniqueId"": 0,
                    ""Number"": -1,
                    ""OpenTime"": ""0001-01-01T00:00:00"",
                    ""OrderRushed"": false,
                    ""OrderRushedTime"": null,
                    ""Overpayment"": 0,
                    ""OwnerId"": 0,
                    ""OwnerDisplayName"": """",
                    ""PartyId"": 1,
                    ""Payments"": [],
                    ""PersistedOrderTableId"": null,
                    ""PreviousLaneId"": null,
                    ""PrintCount"": 0,
                    ""PrintedMessageIds"": null,
                    ""Promotions"": [],
                    ""RemovedPromotionsIDs"": [],
                    ""PromotionTotal"": 0.0,
                    ""ReceiptPrintCount"": 0,
                    ""ChitPrintCount"": 0,
                    ""Refund"": false,
                    ""RefundReasonId"": 0,
                    ""Reopened"": false,
                    ""Rounding"": 0,
                    ""SectionId"": 0,
                    ""SendCount"": 0,
                    ""Sent"": false,
                    ""ShiftId"": ""00000000-0000-0000-0000-000000000000"",
                    ""Source"": 1,
                    ""State"": 0,
                    ""SubTotal"": 0,
                    ""Surcharges"": [],
                    ""SurchargeTotal"": 0.0,
                    ""Tax"": 0,
                    ""TaxExempt"": false,
                    ""TaxExemptId"": null,
                    ""TerminalId"": 0,
                    ""TillNumber"": 0,
                    ""Total"": 0,
                    ""TotalSum"": ""$0.00"",
                    ""TotalTime"": {
                      ""Ticks"": 0,
                      ""Days"": 0,
                      ""Hours"": 0,
                      ""Milliseconds"": 0,
                      ""Minutes"": 0,
                      ""Seconds"": 0,
                      ""TotalDays"": 0,
                      ""TotalHours"": 0,
                      ""TotalMilliseconds"": 0,
                      ""TotalMinutes"": 0,
                      ""TotalSeconds"": 0
                    },
                    ""Training"": false,
                    ""Version"": 0,
                    ""Id"": 0
                }");

                // The property names are the dictionary keys, written in PascalCase to match the
                // example. Each key is set through the indexer, so a repeated key would quietly
                // overwrite the earlier entry instead of throwing. No Required list is given, so
                // every property is optional in the document, and only the entries marked Nullable
                // allow null. The Type and Format values are plain strings and are passed through
                // unchecked. CellDestination, PersistedOrderTableId and PreviousLaneId are
                // integers without a format. Most array items are bare objects with no properties.
                // RemovedPromotionsIDs holds integers, and PrintedMessageIds holds strings.
                // TotalTime copies the properties of System.TimeSpan: Ticks is int64, the
                // component parts are int32 and the Total values are double.
                var schema = new OpenApiSchema
                {
                    Type = "object",
                    Properties = new Dictionary<string, OpenApiSchema>
                    {
                        ["AdditionalData"] = new OpenApiSchema { Type = "object", Nullable = true },
                        ["Balance"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["CellDestination"] = new OpenApiSchema { Type = "integer"},
                        ["Change"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["Closed"] = new OpenApiSchema { Type = "boolean" },
                        ["ClosedByEmployeeId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["CloseTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["CoverCount"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["CustomerAccountNumber"] = new OpenApiSchema { Type = "string", Nullable = true },
                        ["CustomerAssigned"] = new OpenApiSchema { Type = "boolean" },
                        ["CustomerAssignedTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["CustomerId"] = new OpenApiSchema { Type = "string", Format = "uuid" },
                        ["CustomerIdentificationMethod"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["CustomerMaskedAccountNumber"] = new OpenApiSchema { Type = "string", Nullable = true },
                        ["Delivery"] = new OpenApiSchema { Type = "object", Nullable = true },
                        ["Deposits"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["DepositTotal"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["DestinationId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["Discounts"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["DiscountTotal"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["Donations"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["EditCount"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["EmailAddress"] = new OpenApiSchema { Type = "string", Nullable = true },
                        ["Entries"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["ExternalLoyaltyAccount"] = new OpenApiSchema { Type = "string", Nullable = true },
                        ["FirstCloseTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["FirstPaidTime"] = new OpenApiSchema { Type = "string", Format = "date-time", Nullable = true },
                        ["FirstSendTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["ManualSortPriority"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["FutureOrder"] = new OpenApiSchema { Type = "object", Nullable = true },
                        ["GiftCardTotal"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["GrossSales"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["Guid"] = new OpenApiSchema { Type = "string", Format = "uuid" },
                        ["HasMovedItems"] = new OpenApiSchema { Type = "boolean" },
                        ["HasTaxFreeItems"] = new OpenApiSchema { Type = "boolean" },
                        ["IsEditing"] = new OpenApiSchema { Type = "boolean" },
                        ["IsFired"] = new OpenApiSchema { Type = "boolean" },
                        ["IsFutureOrder"] = new OpenApiSchema { Type = "boolean" },
                        ["IsNewOrder"] = new OpenApiSchema { Type = "boolean" },
                        ["IsLaneOrder"] = new OpenApiSchema { Type = "boolean" },
                        ["ItemSales"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["LaneId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["LastSendTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["MarketingCampaignIds"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["ModifiedTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["Name"] = new OpenApiSchema { Type = "string" },
                        ["NextUniqueId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["Number"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["OpenTime"] = new OpenApiSchema { Type = "string", Format = "date-time" },
                        ["OrderRushed"] = new OpenApiSchema { Type = "boolean" },
                        ["OrderRushedTime"] = new OpenApiSchema { Type = "string", Nullable = true },
                        ["Overpayment"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["OwnerId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["OwnerDisplayName"] = new OpenApiSchema { Type = "string" },
                        ["PartyId"] = new OpenApiSchema { Type = "integer", Format = "int64" },
                        ["Payments"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["PersistedOrderTableId"] = new OpenApiSchema { Type = "integer", Nullable = true },
                        ["PreviousLaneId"] = new OpenApiSchema { Type = "integer", Nullable = true },
                        ["PrintCount"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["PrintedMessageIds"] = new OpenApiSchema { Type = "array", Nullable = true, Items = new OpenApiSchema { Type = "string" }},
                        ["Promotions"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["RemovedPromotionsIDs"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "integer" } },
                        ["PromotionTotal"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["ReceiptPrintCount"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["ChitPrintCount"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["Refund"] = new OpenApiSchema { Type = "boolean" },
                        ["RefundReasonId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["Reopened"] = new OpenApiSchema { Type = "boolean" },
                        ["Rounding"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["SectionId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["SendCount"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["Sent"] = new OpenApiSchema { Type = "boolean" },
                        ["ShiftId"] = new OpenApiSchema { Type = "string", Format = "uuid" },
                        ["Source"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["State"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["SubTotal"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["Surcharges"] = new OpenApiSchema { Type = "array", Items = new OpenApiSchema { Type = "object" } },
                        ["SurchargeTotal"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["Tax"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["TaxExempt"] = new OpenApiSchema { Type = "boolean" },
                        ["TaxExemptId"] = new OpenApiSchema { Type = "string", Nullable = true },
                        ["TerminalId"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["TillNumber"] = new OpenApiSchema { Type = "integer", Format = "int32" },
                        ["Total"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["TotalSum"] = new OpenApiSchema { Type = "string" },
                        ["TotalTime"] = new OpenApiSchema 
                        { 
                            Type = "object",
                            Properties = new Dictionary<string, OpenApiSchema> {
                                ["Ticks"] = new OpenApiSchema { Type = "integer", Format = "int64"},
                                ["Days"] = new OpenApiSchema { Type = "integer", Format = "int32"},
                                ["Hours"] = new OpenApiSchema { Type = "integer", Format = "int32"},
                                ["Milliseconds"] = new OpenApiSchema { Type = "integer", Format = "int32"},
                                ["Minutes"] = new OpenApiSchema { Type = "integer", Format = "int32"},
                                ["Seconds"] = new OpenApiSchema { Type = "integer", Format = "int32"},
                                ["TotalDays"] = new OpenApiSchema { Type = "number", Format = "double"},
                                ["TotalHours"] = new OpenApiSchema { Type = "number", Format = "double"},
                                ["TotalMilliseconds"] = new OpenApiSchema { Type = "number", Format = "double"},
                                ["TotalMinutes"] = new OpenApiSchema { Type = "number", Format = "double"},
                                ["TotalSeconds"] = new OpenApiSchema { Type = "number", Format = "double"}
                            }
                         },
                        ["Training"] = new OpenApiSchema { Type = "boolean" },
                        ["Version"] = new OpenApiSchema { Type = "number", Format = "decimal" },
                        ["Id"] = new OpenApiSchema { Type = "integer", Format = "int32" }

                    }
                };

                // This assigns a new OpenApiRequestBody, which replaces the one Swashbuckle
                // generated from the action's parameter. Any description and any other content
                // types on that body, such as text/json, are dropped. The new body leaves Required
                // at its default of false, so the document marks the body as optional. Example and
                // Schema sit on the same media type, so tools show the example next to this
                // schema. The schema is inline and not a reference into components, so it is not
                // shared with any other operation. Changing the order model elsewhere doesn't
                // change what this operation shows.
                operation.RequestBody = new OpenApiRequestBody
                {
                    Content = new Dictionary<string, OpenApiMediaType>
                    {
                        ["application/json"] = new OpenApiMediaType { Example = exampleOrderApiModel, Schema = schema }
                    }
                };
            }
        }
    }
}
