using System;

namespace SELVARA.Console
{
    public enum FIPAY_TRAN_CMDS : int
    {
        /// <summary>
        /// Command codes are explicit, so member order does not matter. A reply is its request code
        /// plus one: 100/101, 140/141, 200/201.
        /// </summary>
        CMD_REQUEST = 100,
        CMD_RESPONSE = 101,
        CMD_RECEIPT = 102,
        CMD_MERCHANT_RECEIPT = 103,
        CMD_LINKCHECK = 104,
        CMD_DISPLAY = 105,
        CMD_PING = 106,
        CMD_GETSWIPE = 107,
        /// <summary>
        /// The request to read a card (or a check) at the POS is the prompt for a swipe.
        /// </summary>
        CMD_CARD_OR_CHECK_READ = CMD_GETSWIPE,
        CMD_TRACE = 108,
        CMD_CLOSE = 109,

        CMD_EDITCHECK = 110,

        CMD_STOREFORWARD = 111,
        CMD_PUSHSTORE = 112,
        CMD_SAFRESPONSE = 113,
        CMD_CANCELMSR = 114,

        /* New MAGIC Feature Summary Receipt */
        CMD_SUMMARY_RECEIPT = 115,
        CMD_PUSH_CLOSE = 116,
        CMD_GET_PINPAD_INFO = 117,  /* New MAGIC Feature PINPAD Serial No. and SW Version  */

        CMD_CONFIG = 120,
        CMD_POS_VALIDATE = 121,
        CMD_SAF_DETAILS = 125,
        CMD_TRICKLE_SEND = 126,
        CMD_TRICKLE_RECEIVE = 127,

        CMD_DEBIT_PAP_SAF = 132,  /* New MAGIC Feature Force Remote Debit Paper SAF*/
        CMD_DEBIT_PAP_PUSH_SAF = 134,

        CMD_BINLOOKUPREQ = 140,
        CMD_BINLOOKUPRESP = 141,

        CMD_SWIPE_BINLOOKUPREQ = 147,
        CMD_SWIPE_BINLOOKUPRESP = 148,

        CMD_PROMPTDATAREQ = 150,
        CMD_PROMPTDATARESP = 151,

        CMD_PRODUCTDATAREQ = 152,
        CMD_PRODUCTDATARESP = 153,

        CMD_VPIN_REQUEST = 160,
        CMD_VPIN_RESPONSE = 161,

        CMD_PINPASSREQUEST = 170,
        CMD_PINPASSRESPONSE = 171,

        CMD_ONLINEREQ = 200,
        CMD_ONLINERESP = 201,

        CMD_QUICKCREDIT = 210,

        CMD_EBOOKPASS = 260,

        /// <summary>
        /// 130/131 are separate codes from CMD_VPIN_REQUEST/CMD_VPIN_RESPONSE at 160/161. The names
        /// differ only by the underscores.
        /// </summary>
        CMD_VPINREQUEST = 130,
        CMD_VPINRESPONSE = 131,
        Max
    }
}
