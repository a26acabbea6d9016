/*
 * Holds the details part of a service error; one payload may carry rule evaluation results, engine
 * error fields or data lookup fields, and properties absent from the JSON keep their defaults of
 * false or null.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class ErrorDetails
    {
        /// <summary>
        /// Each entry reports one rule check with its current and target values.
        /// </summary>
        [JsonProperty("ruleEvaluation")]
        public RuleEvaluation[] RuleEvaluation { get; set; }

        #region EngineService

        [JsonProperty("isEngineError")]
        public bool IsEngineError { get; set; }

        [JsonProperty("errorConfig")]
        public ErrorConfig ErrorConfig { get; set; }

        #endregion


        #region DataService

        [JsonProperty("notFound")]
        public bool NotFound { get; set; }

        [JsonProperty("entity")]
        public string Entity { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("keyPrefix")]
        public string KeyPrefix { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        #endregion
    }
}
