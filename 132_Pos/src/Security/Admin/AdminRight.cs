/*
 * Lists the administrative rights as named numbers, grouped by name prefix into global, group and
 * location areas, with finer rights under sections such as tools, settings and upgrade. Each area
 * and section has an _All member next to its individual rights, but the enum only assigns numbers
 * and sets up no link between an _All value and the rights listed after it.
 */
namespace Pos.Security.Admin
{
  /// <summary>
  /// Every member has an explicit number, and the numbers do not follow declaration order, so a
  /// right is known by its number rather than its position; for example Global_AdminUsers_Edit is
  /// 57 while its neighbour Global_AdminUsers_View is 25.
  /// </summary>
  public enum AdminRight
  {
    // None is an unset value.
    None = 0,

    Global_All = 1,

    Global_Tools_All = 2,
    Global_Tools_DeviceSnapshot = 3,
    Global_Tools_TsysKeys = 4,
    Global_Tools_MergeEmployees = 6,

    Global_Settings_All = 7,
    Global_Settings_LevelUp = 8,
    Global_Settings_Svs = 9,
    Global_Settings_Tsys = 10,
    Global_Settings_TheCustomerConnection = 11,
    Global_Settings_Google = 12,
    Global_Settings_Microsoft = 13,
    Global_Settings_InComm = 14,
    Global_Settings_Environment = 15,
    Global_Settings_Messaging = 16,
    Global_Settings_InternalWebServices = 17,
    Global_Settings_ExternalServiceSettings = 59,
    Global_Settings_FeatureFlags = 66,

    Global_ApiAccounts_All = 18,
    Global_ApiAccounts_View = 19,
    Global_ApiAccounts_Edit = 20,

    Global_Domains_All = 21,
    Global_Domains_View = 22,
    Global_Domains_Edit = 23,

    Global_AdminUsers_All = 24,
    Global_AdminUsers_View = 25,
    Global_AdminUsers_Edit = 57,

    Global_Upgrade_All = 71,

    /// <summary>
    /// Upgrade has sections of its own (installers, patches, BMS status), so names here run to four
    /// or more parts, such as Global_Upgrade_Patches_Global_Edit, which is 83.
    /// </summary>
    Global_Upgrade_Installers_All = 60,
    Global_Upgrade_Installers_View = 61,
    Global_Upgrade_Installers_Edit = 62,

    Global_Upgrade_Patches_All = 72,
    Global_Upgrade_Patches_View = 73,
    Global_Upgrade_Patches_Edit = 74,
    Global_Upgrade_Patches_Dashboard_View = 81,
    Global_Upgrade_Patches_Global_View = 82,
    Global_Upgrade_Patches_Global_Edit = 83,

    Global_Upgrade_BMSStatus_All = 75,
    Global_Upgrade_BMSStatus_View = 76,

    Group_All = 26,

    Group_Details_All = 27,
    Group_Details_View = 28,
    Group_Details_ViewTokens = 29,

    Group_Edit = 30,

    Group_Tools_All = 31,
    Group_Tools_ImportCustomers = 32,
    Group_Tools_ImportHouseAccounts = 33,
    Group_Tools_SyncLocationSettings = 34,

    Group_ChangesetPublisher_All = 78,
    Group_ChangesetPublisher_Publish = 79,
    Group_ChangesetPublisher_View = 80,

    Location_All = 38,

    Location_Details_All = 39,
    Location_Details_View = 40,
    Location_Details_ViewDatabase = 41,
    Location_Details_ViewNumber = 42,
    Location_Details_ViewToken = 43,

    Location_Edit = 44,

    Location_Tools_All = 45,
    /// <summary>
    /// Journal rights 46 to 48 are contiguous, while the later journal rights take 67, 68 and 70.
    /// </summary>
    Location_Tools_Journal_All = 46,
    Location_Tools_Journal_View = 47,
    Location_Tools_Journal_Edit = 48,
    Location_Tools_Journal_RepopulateHistoricalData = 67,
    Location_Tools_Journal_Insert = 68,
    Location_Tools_Journal_Export = 70,
    Location_Tools_ReloadState = 49,
    Location_Tools_DeploymentFiles = 50,
    Location_Tools_UploadSettings = 51,
    Location_Tools_DownloadSettings = 52,
    Location_Tools_ImportEmployees = 53,
    Location_Tools_ImportItems = 54,
    Location_Tools_ClearData = 55,
    Location_Tools_SplitBusinessDateData = 58,
    /// <summary>
    /// Terminal authorization rights sit under Location_Tools with an _All value of their own, 63.
    /// </summary>
    Location_Tools_Terminal_Authorizations_All = 63,
    Location_Tools_Terminal_Authorizations_GenerateActivationTokens = 64,
    Location_Tools_Terminal_Authorizations_DeauthorizeTerminals = 65,
    Location_Tools_IndexInStoreLogs = 69,
    Location_Tools_RevertSettings = 77,

    // All is a deprecated value. Do not use it.
    All = 56,
  }
}
