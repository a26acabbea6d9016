using System;

using System.Xml.Serialization;

namespace SELVARA.Console
{
    public class CapOneJson
    {
        /// <summary>
        /// Fixed message header length used by SELVARA message handling.
        /// </summary>
        public const int SELVARAHeadLength = 300;

        public CapOneJson()
        {
        }
    }
}
