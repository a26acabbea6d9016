using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Data.SqlClient;

namespace SELVARA.Collection {
  public interface enum_decoder_interface {

    void Clear();
    void Allocate(int number_of_fields, bool isFixed);
    // With a string
    string FipayCreate(int start_at, string inData);
    // With the string field
    string FipayCreate(int start_at);
    // Decodes a string assuming li is set
    void FipayDecode(int start_at, string DecodeThisString);

    // Converts structure into a simple Fipay Message
    string ToString();
    // Converts a single array field to a string!
    string GetString(int index);
    object GetStringNull(int index);

    // Hashing functions for bulk adds
    string HashStringKeyValues(); // always for non-fixed
    string HashStringKeyValues(bool needOffsets);
    // dev.get_field_length expects two calls back to back
    void set_field_length(int ix, string field_name);

    // Mostly internal
    void DecodeOneField(int j, string Fipay100String, ref int ix, ref int fld_start_pos, ref int fld_end_pos, ref int recvd_index);
  }


  /// <summary>
  /// Members are numbered from 0 in declared order, so inserting or reordering one changes the
  /// value of every later member.
  /// </summary>
  public enum CardTypeEnum {
    UNRECOGNIZED, EMPTY, MASTERCARD, VISA, DEBIT, PRIV, AMEX, DINERS, DISCOVER, JCB, CHECK, ENROUTE, CARTE,
    CRSI, GECC, GIFT_CERT, MERCH_CREDIT, GIFT_CARD, EBT, PRIV1, PRIV2, PHONE_CARD, QUICKCRED, CAMPUS_CARD,
    LOYALTY_CARD, SHELL_LNG, FLEET, MAESTRO, CHINA_UNIONPAY
  };

  /// <summary>
  /// Values are explicit, so a new entry needs an unused number.
  /// </summary>
  public enum ConfigFile {
    AJBINI = 0, TOKEN = 1, OPI = 2, STOREDET = 3, CREDIT = 4, PAT = 5, PINPAD_SN_TO_TERMINAL_ID = 6, FIPAYRTE = 7,
    GET_ACCOUNT_BULK = 8, GET_TOKEN_BULK = 9, NT_EVENTS = 10, TRAN_LABELS = 11, TRICKLE_RECOVERY = 12, DESDPN = 13,
    MONDPN = 14, WANSUPPX = 15, USE_FILENAME_ONLY = 16, FIPAYPINCS_DEF = 17, CSMFEEDSIM = 18, RRMFEEDSIM = 19
  }

  /// <summary>
  /// Numbered from 0 in declared order, with UNRECOGNIZED as 0.
  /// </summary>
  public enum DebitCredit {
    UNRECOGNIZED, CREDIT, DEBIT, CHECK, GIFTCARD, GETCARD, GETEFT, EBT, SOFTCARD, PAYPAL,
    MERCH_CREDIT, PHONECARD, LOYALTY_CARD
  }

  /// <summary>
  /// Numbered from 0 in declared order, with UNRECOGNIZED as 0.
  /// </summary>
  public enum Safable {
    UNRECOGNIZED, EMPTY, TO_BE, FROM, SAFABLE
  }

  /// <summary>
  /// Numbered from 0 in declared order. Inserting a member shifts the values of all later ones.
  /// </summary>
  public enum TranType {
    UNRECOGNIZED, SALE, REFUND, PREAUTH, PREAUTH_COMP, VOID, VOID_SALE, VOID_REFUND, VOID_PREAUTH, VOID_PREAUTH_COMP,
    CARD_VALIDATION, EOD, INIT_DEBIT, ACTIVATE, RELOAD, BALANCE_INQUIRY, ECA_ACCEPT, ECA_DECLINE, PIN_CHANGE, BINLOOKUP,
    RATE_INQUIRY
  }

}
