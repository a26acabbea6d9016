/*
 * Holds one device information reply as separate string fields: maker, device, serial numbers,
 * memory sizes, component and application versions, and the kernel types for EMV and the
 * contactless card schemes.
 */
namespace ServiceManager.UtilityManager
{
   public class ClING07Response
    {
        public string RES_MANUFACTURE { get; set; }

        public string RES_DEVICE { get; set; }

        public string RES_UNIT_SERIAL_NUMBER { get; set; }

        /// <summary>
        /// Sizes are kept as text, so any arithmetic on them needs parsing first.
        /// </summary>
        public string RES_RAM_SIZE { get; set; }

        public string RES_FLASH_SIZE { get; set; }

        public string RES_DIGITIZER_VERSION { get; set; }

        public string RES_SECURITY_MODULE_VERSION { get; set; }

        public string RES_OS_VERSION { get; set; }

        public string RES_APPLICATION_VERSION { get; set; }

        public string RES_EFTL_VERSION { get; set; }

        public string RES_EFTP_VERSION { get; set; }

        public string RES_MANUFACTURING_SERIAL_NUMBER { get; set; }

        /// <summary>
        /// Like every field here, the kernel types start null and stay null until assigned, so code
        /// that reads them must allow for null.
        /// </summary>
        public string RES_EMV_DC_KERNEL_TYPE { get; set; }

        public string RES_EMV_ENGINE_KERNEL_TYPE { get; set; }

        public string RES_CLESS_DISCOVER_KERNEL_TYPE { get; set; }

        public string RES_CLESS_EXPRESSPAY_V3_KERNEL_TYPE { get; set; }

        public string RES_CLESS_EXPRESSPAY_V2_KERNEL_TYPE { get; set; }

        public string RES_CLESS_PAYPASS_V3_KERNEL_TYPE { get; set; }

        public string RES_CLESS_PAYPASS_V3_APP_TYPE { get; set; }

        public string RES_CLESS_VISA_PAYWAVE_KERNEL_TYPE { get; set; }

        public string RES_CLESS_INTERAC_KERNEL_TYPE { get; set; }


    }
}
