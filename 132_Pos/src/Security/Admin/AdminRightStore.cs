/*
 * Builds a fixed tree of admin rights once, in the static constructor. The tree is rooted at
 * AdminRight.All with Global, Group and Location branches. It is then flattened into a
 * right-to-node dictionary and a list of every right. Callers read the tree with GetRoot, find a
 * node with GetInfo, enumerate rights with GetAllRights and get a localized display name with
 * GetName. All state is static, and the members shown only write it during construction.
 */
using Pos.Resources;
using System.Collections.Generic;
using System.Globalization;
using AdminRightRes = Pos.Resources.AdminRights;

namespace Pos.Security.Admin
{
    public static class AdminRightStore
    {
        /// <summary>
        /// Every right in the tree, filled from the lookup's keys after the tree is complete.
        /// </summary>
        private static readonly List<AdminRight> _allRights;
        /// <summary>
        /// Maps each right to its node in the tree; filled by a depth-first walk from the root.
        /// </summary>
        private static readonly Dictionary<AdminRight, AdminRightInfo> _rightInfoLookup;
        private static readonly AdminRightInfo _rootRightInfo;

        /// <summary>
        /// The three fields are assigned before the hierarchy is built because the build methods
        /// add into them.
        /// </summary>
        static AdminRightStore()
        {
            _allRights = new List<AdminRight>();
            _rightInfoLookup = new Dictionary<AdminRight, AdminRightInfo>();
            _rootRightInfo = new AdminRightInfo(AdminRight.All);
            CreateRightInfoHierarchy();
        }

        /// <summary>
        /// Adds the Global branch under the root. Each area (tools, service settings, API accounts,
        /// domains, admin users, upgrade) gets its own _All node whose children are the specific
        /// rights.
        /// </summary>
        private static void AddGlobal()
        {
            var globalRightInfo = _rootRightInfo.Add(AdminRight.Global_All);

            #region Global > Tools

            var globalToolsRightInfo = globalRightInfo.Add(AdminRight.Global_Tools_All);
            globalToolsRightInfo.AddRange(new[]
            {
                AdminRight.Global_Tools_DeviceSnapshot,
                AdminRight.Global_Tools_MergeEmployees,
                AdminRight.Global_Tools_TsysKeys
            });

            #endregion Global > Tools

            #region Global > Settings

            var globalSettingsRightInfo = globalRightInfo.Add(AdminRight.Global_Settings_All);
            globalSettingsRightInfo.AddRange(new[]
            {
                AdminRight.Global_Settings_LevelUp,
                AdminRight.Global_Settings_Svs,
                AdminRight.Global_Settings_Tsys,
                AdminRight.Global_Settings_TheCustomerConnection,
                AdminRight.Global_Settings_InComm,
                AdminRight.Global_Settings_Google,
                AdminRight.Global_Settings_Microsoft,
                AdminRight.Global_Settings_Environment,
                AdminRight.Global_Settings_Messaging,
                AdminRight.Global_Settings_InternalWebServices,
                AdminRight.Global_Settings_ExternalServiceSettings,
                AdminRight.Global_Settings_FeatureFlags,
            });

            #endregion Global > Settings

            #region Global > API Accounts

            var globalApiAccounts = globalRightInfo.Add(AdminRight.Global_ApiAccounts_All);
            globalApiAccounts.AddRange(new[]
            {
                AdminRight.Global_ApiAccounts_View,
                AdminRight.Global_ApiAccounts_Edit,
            });

            #endregion Global > API Accounts

            #region Global > Domains

            var globalDomains = globalRightInfo.Add(AdminRight.Global_Domains_All);
            globalDomains.AddRange(new[]
            {
                AdminRight.Global_Domains_View,
                AdminRight.Global_Domains_Edit
            });

            #endregion Global > Domains

            #region Global > Admin Users

            var globalUsers = globalRightInfo.Add(AdminRight.Global_AdminUsers_All);
            globalUsers.AddRange(new[]
            {
                AdminRight.Global_AdminUsers_View,
                AdminRight.Global_AdminUsers_Edit,
            });

            #endregion Global > Admin Users

            #region Global > Upgrade

            // Upgrade goes one level deeper: installers, patches and BMS status each get their own
            // _All node beneath Global_Upgrade_All.
            var globalUpgradeRightInfo = globalRightInfo.Add(AdminRight.Global_Upgrade_All);

            var globalInstallersRightInfo = globalUpgradeRightInfo.Add(AdminRight.Global_Upgrade_Installers_All);
            globalInstallersRightInfo.AddRange(new[]
            {
                AdminRight.Global_Upgrade_Installers_View,
                AdminRight.Global_Upgrade_Installers_Edit
            });

            var globalPatchesRightInfo = globalUpgradeRightInfo.Add(AdminRight.Global_Upgrade_Patches_All);
            globalPatchesRightInfo.AddRange(new[]
            {
                AdminRight.Global_Upgrade_Patches_View,
                AdminRight.Global_Upgrade_Patches_Edit,
                // Upgrade Dashboard
                AdminRight.Global_Upgrade_Patches_Dashboard_View,
                // Upgrade Patches (Global)
                AdminRight.Global_Upgrade_Patches_Global_View,
                AdminRight.Global_Upgrade_Patches_Global_Edit
            });

            var globalBMSStatusRightInfo = globalUpgradeRightInfo.Add(AdminRight.Global_Upgrade_BMSStatus_All);
            globalBMSStatusRightInfo.AddRange(new[]
            {
                AdminRight.Global_Upgrade_BMSStatus_View
            });

            #endregion Global > Upgrade
        }

        /// <summary>
        /// Adds the Group branch. Group_Edit is a leaf directly under Group_All, alongside the
        /// details, tools and changeset publisher subtrees.
        /// </summary>
        private static void AddGroup()
        {
            var groupRightInfo = _rootRightInfo.Add(AdminRight.Group_All);

            #region Group

            groupRightInfo.AddRange(new[]
            {
                AdminRight.Group_Edit,
            });

            var groupDetailsRightInfo = groupRightInfo.Add(AdminRight.Group_Details_All);
            groupDetailsRightInfo.AddRange(new[]
            {
                AdminRight.Group_Details_View,
                AdminRight.Group_Details_ViewTokens
            });

            var groupToolsRightInfo = groupRightInfo.Add(AdminRight.Group_Tools_All);
            groupToolsRightInfo.AddRange(new[]
            {
                AdminRight.Group_Tools_ImportCustomers,
                AdminRight.Group_Tools_ImportHouseAccounts,
                AdminRight.Group_Tools_SyncLocationSettings,
            });

            var groupChangesetPublisherRightInfo = groupRightInfo.Add(AdminRight.Group_ChangesetPublisher_All);
            groupChangesetPublisherRightInfo.AddRange(new[]
            {
                AdminRight.Group_ChangesetPublisher_View,
                AdminRight.Group_ChangesetPublisher_Publish,
            });

            #endregion Group
        }

        /// <summary>
        /// Adds the Location branch, where Location_Edit sits directly under Location_All in the
        /// same way Group_Edit sits under Group_All.
        /// </summary>
        private static void AddLocation()
        {
            var locationRightInfo = _rootRightInfo.Add(AdminRight.Location_All);

            #region Location

            locationRightInfo.AddRange(new[]
            {
                AdminRight.Location_Edit,
            });

            var locationDetailsRightInfo = locationRightInfo.Add(AdminRight.Location_Details_All);
            locationDetailsRightInfo.AddRange(new[]
            {
                AdminRight.Location_Details_View,
                AdminRight.Location_Details_ViewDatabase,
                AdminRight.Location_Details_ViewNumber,
                AdminRight.Location_Details_ViewToken
            });

            var locationToolsRightInfo = locationRightInfo.Add(AdminRight.Location_Tools_All);
            locationToolsRightInfo.AddRange(new[]
            {
                AdminRight.Location_Tools_ReloadState,
                AdminRight.Location_Tools_DeploymentFiles,
                AdminRight.Location_Tools_UploadSettings,
                AdminRight.Location_Tools_DownloadSettings,
                AdminRight.Location_Tools_ImportEmployees,
                AdminRight.Location_Tools_ImportItems,
                AdminRight.Location_Tools_ClearData,
                AdminRight.Location_Tools_SplitBusinessDateData,
                AdminRight.Location_Tools_IndexInStoreLogs,
                AdminRight.Location_Tools_RevertSettings,
            });

            // Journal and terminal authorization rights hang under Location_Tools_All, not
            // Location_All, so they sit one level below the other location tools.
            var locationJournalRightInfo = locationToolsRightInfo.Add(AdminRight.Location_Tools_Journal_All);
            locationJournalRightInfo.AddRange(new[]
            {
                AdminRight.Location_Tools_Journal_View,
                AdminRight.Location_Tools_Journal_Edit,
                AdminRight.Location_Tools_Journal_Insert,
                AdminRight.Location_Tools_Journal_RepopulateHistoricalData,
                AdminRight.Location_Tools_Journal_Export,
            });

            var locationTerminalAuthorizationsRightInfo = locationToolsRightInfo.Add(AdminRight.Location_Tools_Terminal_Authorizations_All);
            locationTerminalAuthorizationsRightInfo.AddRange(new[]
            {
                AdminRight.Location_Tools_Terminal_Authorizations_GenerateActivationTokens,
                AdminRight.Location_Tools_Terminal_Authorizations_DeauthorizeTerminals,
            });

            #endregion Location
        }

        /// <summary>
        /// Must run after the whole tree exists; any right added to the tree afterwards would be
        /// missing from both the lookup and the list.
        /// </summary>
        private static void AddInfosToLookup()
        {
            CreateRightInfoLookup(_rootRightInfo);
            // Copies the lookup's keys so that _allRights holds exactly the rights placed in the
            // tree.
            _allRights.AddRange(_rightInfoLookup.Keys);
        }

        /// <summary>
        /// AddInfosToLookup has to come last. The three branch builders each attach directly to the
        /// root.
        /// </summary>
        private static void CreateRightInfoHierarchy()
        {
            AddGlobal();
            AddGroup();
            AddLocation();
            AddInfosToLookup();
        }

        /// <summary>
        /// Walks the tree recursively, parent before children. Dictionary.Add throws if a right
        /// appears twice anywhere in the tree, which makes the type initializer fail and every
        /// later use of the store throw.
        /// </summary>
        private static void CreateRightInfoLookup(AdminRightInfo node)
        {
            _rightInfoLookup.Add(node.Right, node);

            foreach (var child in node.ChildRights)
            {
                CreateRightInfoLookup(child);
            }
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, so a caller that modifies it changes it for
        /// every later caller.
        /// </summary>
        public static List<AdminRight> GetAllRights()
        {
            return _allRights;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a right that was never placed in the tree.
        /// </summary>
        public static AdminRightInfo GetInfo(AdminRight right)
        {
            return _rightInfoLookup[right];
        }

        /// <summary>
        /// Looks up the right's enum name as a resource key in the current UI culture, letting the
        /// resource manager create the set and fall back to parent cultures. A missing or empty
        /// entry falls back to the entry keyed by AdminRightRes.Unknown.
        /// </summary>
        public static string GetName(AdminRight right)
        {
            var resourceSet = AdminRightRes.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
            var name = resourceSet.GetString(right.ToString());

            return !string.IsNullOrEmpty(name)
                     ? name
                     : resourceSet.GetString(AdminRightRes.Unknown);
        }

        /// <summary>
        /// The root node, whose children are the Global, Group and Location branches.
        /// </summary>
        public static AdminRightInfo GetRoot()
        {
            return _rootRightInfo;
        }
    }
}
