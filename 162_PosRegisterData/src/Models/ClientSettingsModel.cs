/*
 * Carries one self-sufficiency flag, stored in the ClientSettings table under a Guid key.
 */
namespace Pos.Register.Data.Models
{
    public class ClientSettingsModel
    {
        public bool IsSelfSufficient { get; set; }

        public ClientSettingsModel(bool isSelfSufficient)
        {
            IsSelfSufficient = isSelfSufficient;
        }
    }
}
