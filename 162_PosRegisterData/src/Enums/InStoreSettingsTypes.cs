/*
 * Categories of in-store settings; the only value is numbered one.
 */
namespace Pos.Register.Data.Enums
{
    public enum InStoreSettingsTypes
    {
        Integrations = 1
    }
}
