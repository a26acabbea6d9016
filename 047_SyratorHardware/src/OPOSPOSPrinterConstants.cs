/*
 * Gathers OPOS printer constants into one enum, each member holding its OPOS numeric value, so a
 * cast to int gives the number that standard defines.
 */
namespace Syrator.Hardware
{
    /// <summary>
    /// No access modifier, so it is internal to this assembly. Many names share a value, so
    /// ToString or Enum.GetName on such a value may yield any alias; compare numbers, not names.
    /// </summary>
    enum OPOSPOSPrinterConstants
    {
        /// <summary>
        /// Values 204 to 207 are reused: QRCODE, UQRCODE, AZTEC and UPDF417 equal
        /// OPOS_EPTR_SLP_EMPTY, SLP_FORM, TOOBIG and BADFORMAT, so a bare number only has meaning
        /// within its own group.
        /// </summary>
        PTR_BCS_QRCODE = 204,
        OPOS_EPTR_SLP_FORM = 205,
        PTR_BCS_UQRCODE = 205,
        OPOS_EPTR_TOOBIG = 206,
        PTR_BCS_AZTEC = 206,
        PTR_BCS_UPDF417 = 207,
        OPOS_EPTR_BADFORMAT = 207,
        OPOS_EPTR_JRN_CARTRIDGE_REMOVED = 208,
        OPOS_EPTR_JRN_CARTRIDGE_EMPTY = 209,
        OPOS_EPTR_JRN_HEAD_CLEANING = 210,
        OPOS_EPTR_REC_CARTRIDGE_REMOVED = 211,
        OPOS_EPTR_REC_CARTRIDGE_EMPTY = 212,
        OPOS_EPTR_REC_HEAD_CLEANING = 213,
        OPOS_EPTR_SLP_CARTRIDGE_REMOVED = 214,
        OPOS_EPTR_SLP_CARTRIDGE_EMPTY = 215,
        OPOS_EPTR_SLP_HEAD_CLEANING = 216,
        /// <summary>
        /// CCS and CS spellings alias each other, so either casts to the same number.
        /// </summary>
        PTR_CCS_ASCII = 998,
        PTR_CS_ASCII = 998,
        PTR_CCS_UNICODE = 997,
        PTR_CS_UNICODE = 997,
        PTR_CS_ANSI = 999,
        PTR_CS_WINDOWS = 999,
        /// <summary>
        /// Stations are bit flags and the pairs are their ORs, e.g. RECEIPT_SLIP 6 = RECEIPT 2 |
        /// SLIP 4.
        /// </summary>
        PTR_S_JOURNAL = 1,
        PTR_S_RECEIPT = 2,
        PTR_S_SLIP = 4,
        PTR_S_JOURNAL_RECEIPT = 3,
        PTR_S_JOURNAL_SLIP = 5,
        PTR_S_RECEIPT_SLIP = 6,
        PTR_TP_TRANSACTION = 11,
        PTR_TP_NORMAL = 12,
        PTR_CP_FULLCUT = 100,
        PTR_EL_NONE = 1,
        PTR_EL_RECOVERABLE = 2,
        PTR_EL_FATAL = 3,
        PTR_PS_UNKNOWN = 0,
        PTR_PS_SIDE1 = 1,
        PTR_PS_SIDE2 = 2,
        PTR_PS_OPPOSITE = 3,
        PTR_MF_TO_TAKEUP = 1,
        PTR_MF_TO_CUTTER = 2,
        PTR_MF_TO_CURRENT_TOF = 4,
        PTR_MF_TO_NEXT_TOF = 8,
        PTR_CN_DISABLED = 0,
        PTR_CN_ENABLED = 1,
        /// <summary>
        /// Print-mode values overlap: BITMAP and PAGE_MODE are both 1, BARCODE and PRINT_SAVE 2,
        /// CANCEL and BM_ROTATE 4.
        /// </summary>
        PTR_PM_NORMAL = 3,
        PTR_PM_BITMAP = 1,
        PTR_PM_BARCODE = 2,
        PTR_PM_PAGE_MODE = 1,
        PTR_PM_PRINT_SAVE = 2,
        PTR_PM_CANCEL = 4,
        PTR_PM_BM_ROTATE = 4,
        PTR_PM_BC_ROTATE = 8,
        PTR_PM_OPAQUE = 16,
        PTR_RP_NORMAL = 1,
        /// <summary>
        /// RIGHT90 257 = 256 + 1, LEFT90 258 = 256 + 2, ROTATE180 259 = 256 + 3; BARCODE 4096 and
        /// BITMAP 8192 are distinct higher bits.
        /// </summary>
        PTR_RP_RIGHT90 = 257,
        PTR_RP_LEFT90 = 258,
        PTR_RP_ROTATE180 = 259,
        PTR_RP_BARCODE = 4096,
        PTR_RP_BITMAP = 8192,
        /// <summary>
        /// BM and BC names alias at -11, -1, -2 and -3, so a bitmap and a barcode alignment cast to
        /// the same int.
        /// </summary>
        PTR_BM_ASIS = -11,
        PTR_BC_TEXT_NONE = -11,
        PTR_BM_LEFT = -1,
        PTR_BC_LEFT = -1,
        PTR_BC_CENTER = -2,
        PTR_BM_CENTER = -2,
        PTR_BC_RIGHT = -3,
        PTR_BM_RIGHT = -3,
        PTR_BC_TEXT_ABOVE = -12,
        PTR_BC_TEXT_BELOW = -13,
        PTR_RL_HORIZONTAL = 1,
        PTR_RL_VERTICAL = 2,
        PTR_L_TOP = 1,
        PTR_L_BOTTOM = 2,
        PTR_MM_TWIPS = 2,
        PTR_MM_ENGLISH = 3,
        PTR_MM_METRIC = 4,
        PTR_MM_DOTS = 1,
        PTR_PD_LEFT_TO_RIGHT = 1,
        PTR_PD_BOTTOM_TO_TOP = 2,
        PTR_PD_RIGHT_TO_LEFT = 3,
        PTR_PD_TOP_TO_BOTTOM = 4,
        PTR_LS_SINGLE_SOLID_LINE = 1,
        PTR_LS_DOUBLE_SOLID_LINE = 2,
        PTR_LS_BROKEN_LINE = 3,
        PTR_LS_CHAIN_LINE = 4,
        PTR_BMT_BMP = 1,
        PTR_BMT_JPEG = 2,
        PTR_BMT_GIF = 3,
        PTR_CCS_ALPHA = 1,
        PTR_CCS_KANA = 10,
        PTR_CCS_KANJI = 11,
        PTR_SUE_COVER_OPEN = 11,
        PTR_SUE_COVER_OK = 12,
        /// <summary>
        /// Status events run journal, receipt, slip in turn: paper 21–29 in threes, cartridges
        /// 41–52 in fours, covers 60–65 as open/ok pairs.
        /// </summary>
        PTR_SUE_JRN_EMPTY = 21,
        PTR_SUE_JRN_NEAREMPTY = 22,
        PTR_SUE_JRN_PAPEROK = 23,
        PTR_SUE_REC_EMPTY = 24,
        PTR_SUE_REC_NEAREMPTY = 25,
        PTR_SUE_REC_PAPEROK = 26,
        PTR_SUE_SLP_EMPTY = 27,
        PTR_SUE_SLP_NEAREMPTY = 28,
        PTR_SUE_SLP_PAPEROK = 29,
        PTR_SUE_JRN_CARTRIDGE_EMPTY = 41,
        PTR_SUE_JRN_CARTRIDGE_NEAREMPTY = 42,
        PTR_SUE_JRN_HEAD_CLEANING = 43,
        PTR_SUE_JRN_CARTRIDGE_OK = 44,
        PTR_SUE_REC_CARTRIDGE_EMPTY = 45,
        PTR_SUE_REC_CARTRIDGE_NEAREMPTY = 46,
        PTR_SUE_REC_HEAD_CLEANING = 47,
        PTR_SUE_REC_CARTRIDGE_OK = 48,
        PTR_SUE_SLP_CARTRIDGE_EMPTY = 49,
        PTR_SUE_SLP_CARTRIDGE_NEAREMPTY = 50,
        PTR_SUE_SLP_HEAD_CLEANING = 51,
        PTR_SUE_SLP_CARTRIDGE_OK = 52,
        PTR_SUE_JRN_COVER_OPEN = 60,
        PTR_SUE_JRN_COVER_OK = 61,
        PTR_SUE_REC_COVER_OPEN = 62,
        PTR_SUE_REC_COVER_OK = 63,
        PTR_SUE_SLP_COVER_OPEN = 64,
        PTR_SUE_SLP_COVER_OK = 65,
        PTR_SUE_IDLE = 1001,
        OPOS_EPTR_COVER_OPEN = 201,
        OPOS_EPTR_JRN_EMPTY = 202,
        OPOS_EPTR_REC_EMPTY = 203,
        OPOS_EPTR_SLP_EMPTY = 204,
        PTR_BCS_UPCA = 101,
        PTR_BCS_UPCE = 102,
        /// <summary>
        /// JAN and EAN names share 103 and 104.
        /// </summary>
        PTR_BCS_JAN8 = 103,
        PTR_BCS_EAN8 = 103,
        PTR_BCS_JAN13 = 104,
        PTR_BCS_EAN13 = 104,
        PTR_BCS_TF = 105,
        PTR_BCS_ITF = 106,
        PTR_BCS_Codabar = 107,
        PTR_BCS_Code39 = 108,
        PTR_BCS_Code93 = 109,
        PTR_BCS_Code128 = 110,
        PTR_BCS_UPCA_S = 111,
        PTR_BCS_UPCE_S = 112,
        PTR_BCS_UPCD1 = 113,
        PTR_BCS_UPCD2 = 114,
        PTR_BCS_UPCD3 = 115,
        PTR_BCS_UPCD4 = 116,
        PTR_BCS_UPCD5 = 117,
        PTR_BCS_EAN8_S = 118,
        PTR_BCS_EAN13_S = 119,
        PTR_BCS_EAN128 = 120,
        PTR_BCS_OCRA = 121,
        PTR_BCS_OCRB = 122,
        PTR_BCS_Code128_Parsed = 123,
        PTR_BCS_RSS14 = 131,
        PTR_BCS_GS1DATABAR = 131,
        PTR_BCS_RSS_EXPANDED = 132,
        PTR_BCS_GS1DATABAR_E = 132,
        PTR_BCS_GS1DATABAR_S = 133,
        PTR_BCS_GS1DATABAR_E_S = 134,
        PTR_BCS_PDF417 = 201,
        PTR_BCS_MAXICODE = 202,
        PTR_BCS_DATAMATRIX = 203,
        PTR_BCS_OTHER = 501,
        /// <summary>
        /// FULL is int.MinValue, the sign bit alone, so it cannot overlap the single-bit primary,
        /// custom and CMY values.
        /// </summary>
        PTR_COLOR_FULL = -2147483648,
        PTR_COLOR_PRIMARY = 1,
        PTR_COLOR_CUSTOM1 = 2,
        PTR_COLOR_CUSTOM2 = 4,
        PTR_COLOR_CUSTOM3 = 8,
        PTR_COLOR_CUSTOM4 = 16,
        PTR_COLOR_CUSTOM5 = 32,
        PTR_COLOR_CUSTOM6 = 64,
        PTR_COLOR_CYAN = 256,
        PTR_COLOR_MAGENTA = 512,
        PTR_COLOR_YELLOW = 1024,
        /// <summary>
        /// Two-station values are 32768 plus a station mask: 32771 = 32768 + 3 (journal | receipt),
        /// 32774 = 32768 + 6, 32773 = 32768 + 5.
        /// </summary>
        PTR_TWO_RECEIPT_JOURNAL = 32771,
        PTR_TWO_SLIP_RECEIPT = 32774,
        PTR_TWO_SLIP_JOURNAL = 32773,
        /// <summary>
        /// Cartridge states are flags over OK = 0; UNKNOWN is bit 28 (268435456).
        /// </summary>
        PTR_CART_OK = 0,
        PTR_CART_REMOVED = 1,
        PTR_CART_EMPTY = 2,
        PTR_CART_NEAREND = 4,
        PTR_CART_CLEANING = 8,
        PTR_CART_UNKNOWN = 268435456
    }
}
