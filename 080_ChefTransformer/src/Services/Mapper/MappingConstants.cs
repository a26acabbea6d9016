/*
 * Shared lookup values for the mapper services: numeric item and surcharge IDs, source and lookup
 * strings, and two integer-to-integer override tables. TenderMappingService compares CashBKId with
 * the BKId it resolves for a tender and returns the name cash on a match. The tables are static
 * fields created once, when the class is first used, so every service reads the same instances.
 */
using System.Collections.Generic;

namespace Chef.Transformer.Services.Mapper
{
    public static class MappingConstants
    {
        public const int MenuMPFSurchargeId = 673532630;
        public const string PaymentAdjustmentTypeChange = "Change";
        public const int MenuThirdPartyId = 673517478;
        public const string WebServiceOrderSource = "WebService";
        public const string VELDALIXCustomerTitle = "VELDALIX_CustomerTitle";
        public const string VELDALIXLookup = "VELDALIX_Lookup";
        /// <summary>
        /// Kept as a string because it is compared with the string BKId from the tender mappings or
        /// TenderOptions.Default; the comparison is exact, so "07765" would not match.
        /// </summary>
        public const string CashBKId = "7765";

        /// <summary>
        /// Built from MenuThirdPartyId plus one literal, so changing that constant changes this
        /// list too.
        /// </summary>
        public static List<int> ItemIdsToIgnore = new List<int> { MenuThirdPartyId, 673511797 };

        /// <summary>
        /// Maps a source item ID to the ID to use in its place, and many keys share one target:
        /// 673525013 and 673517967 both give 673514326. Keys must stay unique, because a repeated
        /// key makes the initializer throw when the class is set up, and every later access to
        /// MappingConstants then fails.
        /// </summary>
        public static Dictionary<int, int> OverrideAlaCarteItemIds = new Dictionary<int, int>
        {
            { 673525013, 673514326 },
            { 673517967, 673514326 },
            { 673525014, 673514326 },
            { 673517968, 673514326 },
            { 673525015, 673514326 },
            { 673517969, 673514326 },
            { 673513093, 673514326 },
            { 673517970, 673514326 },
            { 673525016, 673514326 },
            { 673525017, 673514326 },
            { 673525018, 673514326 },
            { 673525019, 673514326 },
            { 673525020, 673514326 },
            { 673525021, 673514326 },
            { 673525022, 673514326 },
            { 673525023, 673514326 },
            { 673517971, 673514326 },
            { 673525024, 673514326 },
            { 673525025, 673514326 },
            { 673525026, 673514326 },
            { 673513091, 673514325 },
            { 673545239, 673514325 },
            { 67352476, 673524759 },
            { 673532104, 673524759 },
            { 673513092, 673515277 },
            { 673545240, 673515277 },
            { 673512907, 673510365 },
            { 673518434, 673510365 },
            { 673518437, 673510380 },
            { 673512909, 673510380 },
            { 673512908, 673510341 },
            { 673518436, 673510341 },
            { 673512906, 673510329 },
            { 673518433, 673510329 },
            { 673518431, 673513110 },
            { 673513312, 673509633 },
            { 673518430, 673509633 },
            { 673515701, 673515700 },
            { 673512590, 673509666 },
            { 673512839, 673509946 },
            { 673512840, 673509991 },
            { 673512946, 673510575 },
            { 673512841, 673510021 },
            { 673515720, 673515716 },
            { 673515721, 673515717 },
            { 673512842, 673509967 },
            { 673512838, 673509873 },
            { 673511875, 673510752 },
            { 673518876, 673518875 },
            { 673518878, 673518877 },
            { 673519091, 673519089 },
            { 673515719, 673515718 },
            { 673512836, 673509897 },
            { 673512835, 673509852 },
            { 673519092, 673519093 },
            { 673519085, 673519084 },
            { 673513314, 673510661 },
        };

        /// <summary>
        /// Same key-to-replacement form as the item table, with smaller keys each mapped to a
        /// distinct value: 779 gives 673511691.
        /// </summary>
        public static Dictionary<int, int> OverrideAlaCarteBkpns = new Dictionary<int, int>
        {
            { 779, 673511691 },
            { 780, 673511692 },
            { 1561, 673511693 },
            { 151, 673510428 },
            { 6304, 673510772 }
        };
    }
}
