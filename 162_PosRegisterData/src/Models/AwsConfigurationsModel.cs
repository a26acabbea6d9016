/*
 * Holds a single string of AWS overrides, stored in the AwsConfigurations table under a string
 * key.
 */
namespace Pos.Register.Data.Models
{
    public class AwsConfigurationsModel
    {
        public string AwsOverrides { get; set; }
    }
}
