/*
 * Parses and builds the messages of a session-based request/reply exchange: a 24-character header
 * (10-character message ID, one-character direction, two-digit function code, 11-character session
 * ID) followed by comma-separated Name[T]=value fields. DecodeRequest, DecodeResponse and
 * DecodeContentOnly parse those fields into keyed tables, turning Name[T] into the key Name_T, and
 * the three indexers read and write the tables by enum member name. CreateResponse and
 * CreateEchoResponse turn the tables back into reply text, CreateRequest builds an outgoing
 * request that DecodeRequest can read, and Clear resets most per-message state so one instance can
 * serve message after message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SELVARA.Collection;
using SELVARA.Console;

namespace SELVARA.Console
{
    public class RetalixRequest_base
    {
        /// <summary>
        /// Values are the two-digit wire function codes; QuerySession takes the value after
        /// StartSessionEx, so it is 2, which is the "02" that DecodeResponse tests for.
        /// </summary>
        public enum Session_Command_Enum
        { StartSessionEx=1,QuerySession,EndSession=11,AddParams=4,
            CloseBatch=5,IsOnline=6,GetOLAPromptFormat=12,GetCardInfo=10
        };
        /// <summary>
        /// Set from the header by the decoders; CreateResponse switches on it to choose the body
        /// layout, and when it is AddParams the decoders store fields in AdditionalParms instead of
        /// inReqFlds.
        /// </summary>
        public Session_Command_Enum FunctionCode;
        public int Response_Result;
        public string MessageId = "";
        public string FunctionDirection = "";
        /// <summary>
        /// Held zero-padded to 11 characters by the SessionID setter; the StartSessionEx reply
        /// writes this padded form.
        /// </summary>
        private string mSessionID = "";
        public string ActiveSessionID = "";
        public string InBuffer = "";
        public string TransactionType="";
        public string Original_TransactionType = "";
        public int Response_HResult = 0;
        public string Response_HResultMessage = "S_OK";
        public string Response_OutBuffer = "";
        /// <summary>
        /// Static, so the constructor or setShowType on any instance changes it for every instance;
        /// true selects ShowType[I]=1 in progress messages and echo replies, false leaves
        /// ShowType[I]=2.
        /// </summary>
        public static bool ShowType1 = false;
        /// <summary>
        /// Decoded request fields keyed as Name_T, where T is the type letter taken from Name[T] on
        /// the wire, for example "TerminalId_S".
        /// </summary>
        public HashtableWithCase inReqFlds = new HashtableWithCase();
        public HashtableWithCase RespFlds = new HashtableWithCase();
        /// <summary>
        /// Prompt fields for NEED_MORE_PARAMS query replies; Clear leaves this table as it is, so
        /// prompts set for one message remain for the next unless removed.
        /// </summary>
        public HashtableWithCase PromptsFlds = new HashtableWithCase();
        public HashtableWithCase AdditionalParms = new HashtableWithCase();
        public Result_Codes_StartSessionEx currentStatus = Result_Codes_StartSessionEx.PROCESS_NOT_FINISHED;
        public string Display_POS_Progress = "";
        public bool isFirstQuery = true;
        public string AddtionalRespPrompts="";
        public string AddtionalProductData = "";
        public RetalixRequest_base()
        { }
        public RetalixRequest_base(bool ShowType)
        {
            ShowType1 = ShowType;
        }
        public void setShowType(bool ShowType)
        {
            ShowType1 = ShowType;
        }
        /// <summary>
        /// Two-digit text form of FunctionCode, for example EndSession reads as "11"; the decoders
        /// compare this text rather than the enum. The setter casts BaseRout.atoi's result straight
        /// to the enum, so a number with no named member is kept as is.
        /// </summary>
        public string mFunctionCode
        {
            get { return ((int)FunctionCode).ToString("D2"); }
            set {FunctionCode= (Session_Command_Enum)BaseRout.atoi(value,0); }
        }

        public string SessionID
        {
            // Reading strips the leading zeros that the setter pads on: setting "123" stores
            // "00000000123" and reads back "123", while setting "" stores eleven zeros and reads
            // back "".
            get { return mSessionID.TrimStart(new char[]{'0'});}
            set { mSessionID=value.PadLeft(11, '0'); }
        }

        private string GetString(string inReq, ref int curPos)
        {
            // The length is two characters, high part first: characters 1 and 44 give 300. At
            // least two characters must remain at curPos, or the indexing throws.
            int curLen = inReq[curPos] * 256 + inReq[curPos + 1];
            curPos = curPos + 2;
            // A zero length returns "" with curPos already past the prefix; otherwise the length
            // is extended until a NUL or the end of the text, so a string can run past its
            // declared length.
            if (curLen == 0) return "";
            while (curPos + curLen < inReq.Length && inReq[curPos + curLen] != 0) curLen++;
            // If the declared length already runs past the end, Substring throws
            // ArgumentOutOfRangeException. curPos ends just after the text, ready for the next
            // call, which DecodeRequest relies on to read the transaction type after the field
            // list.
            curPos = curPos + curLen;
            return inReq.Substring(curPos - curLen, curLen);
        }

        /// <summary>
        /// Writes the two-character length prefix that GetString reads, high part first: a
        /// 300-character string gets characters 1 and 44 before it, and "SALE" gets 0 and 4.
        /// </summary>
        private string PutString(string inReq)
        {
            return ((char)(inReq.Length / 256)).ToString() + ((char)(inReq.Length % 256)) + inReq;
        }

        /// <summary>
        /// Each indexer uses the enum member's name as the key, so
        /// this[Retalix_Prompts_Enums.PromptName0_S] reads and writes key "PromptName0_S" in
        /// PromptsFlds; the other two do the same for RespFlds and inReqFlds.
        /// </summary>
        public string this[Retalix_Prompts_Enums rsp]
        {
            get{return PromptsFlds.GetString(rsp.ToString());}
            set { PromptsFlds[rsp.ToString()] = value; }
            
        }

        public string this[Retalix_Response_Enums rsp]
        {
            get { return RespFlds.GetString(rsp.ToString()); }
            set { RespFlds[rsp.ToString()] = value; }
        }

        public string this[Retalix_Request_Enums reqParm]
        {
            get { return inReqFlds.GetString(reqParm.ToString()); }
            set { inReqFlds[reqParm.ToString()] = value; }
        }

        /// <summary>
        /// Builds the reply header from MessageId, the direction "R", the funcCode argument as two
        /// digits, eleven zeros where requests carry the session ID, and then the HResult message.
        /// The body that follows is chosen by the FunctionCode field, not by funcCode; AddParams,
        /// CloseBatch and any other code get no body.
        /// </summary>
        public string CreateResponse(Session_Command_Enum funcCode, Result_Codes_StartSessionEx resp)
        {
            ArrayByte outBuffer = new ArrayByte();
            outBuffer.Append(MessageId);
            outBuffer.Append("R");
            outBuffer.Append(((int)funcCode).ToString("D2"));
            outBuffer.Append((0).ToString("D11"));
            outBuffer.Append((byte)Response_HResultMessage.Length / 256);
            outBuffer.Append((byte)Response_HResultMessage.Length % 256);
            outBuffer.Append(Response_HResultMessage);
            switch (FunctionCode)
            {
                case Session_Command_Enum.AddParams:
                    break;
                case Session_Command_Enum.GetCardInfo:
            // Card information goes back as the length-prefixed Response_OutBuffer.
            outBuffer.Append((byte)(Response_OutBuffer.Length / 256)); 
            outBuffer.Append((byte)(Response_OutBuffer.Length % 256));
            outBuffer.Append(Response_OutBuffer);
                    break;
                case Session_Command_Enum.EndSession:
                    // The result code is written as 11 digits, for example PROCESS_FINISHED gives
                    // "00000000000"; negative codes keep the minus sign, so PROCESS_NOT_FINISHED
                    // gives "-00000000001".
                    string userenum = ((int)resp).ToString("D11");
                    outBuffer.Append(userenum);
                    break;
                case Session_Command_Enum.StartSessionEx:
            // Sends back the session ID in its zero-padded 11-character form.
            outBuffer.Append(mSessionID);
                    break;
                case Session_Command_Enum.GetOLAPromptFormat:
            // Two-digit result with "-0" shortened to "-": NEED_MORE_PARAMS formats as "-02" and
            // becomes "-2", while PROCESS_FINISHED stays "00".
            string optionenum = ((int)resp).ToString("D2").Replace("-0", "-");
            outBuffer.Append(optionenum);
            // This fixed prompt text follows the result code with no length prefix, and the
            // length-prefixed Response_OutBuffer comes after it.
            string content = "ShowContinueCancelDlg[B]=Y,PromptSource[S]=T,PromptText[S]=Loyalty Card Not Valid With Tender";
            outBuffer.Append(content);
            outBuffer.Append((byte)(Response_OutBuffer.Length / 256));
            outBuffer.Append((byte)(Response_OutBuffer.Length % 256));
            outBuffer.Append(Response_OutBuffer);
                    break;
                case Session_Command_Enum.QuerySession:
            // The trimming keeps negative codes 11 characters wide: -1 formats as "-00000000001"
            // (12 characters) and becomes "-0000000001", while zero stays "00000000000".
            string enumU = ((int)resp).ToString("D11").Replace("-0","-");
            outBuffer.Append(enumU);
            // The body is rebuilt from the tables on every query, discarding whatever
            // Response_OutBuffer held before.
            Response_OutBuffer = "";
            // Outside NEED_MORE_PARAMS, each response field is written as Name[T]=value by
            // dropping the last two characters of the key and bracketing the last one: key
            // "ResultCode_S" with value "00" becomes "ResultCode[S]=00,". Keys therefore need to
            // end in an underscore and a single type letter.
            if (resp != Result_Codes_StartSessionEx.NEED_MORE_PARAMS)
            {
                        foreach (string k in RespFlds.Keys)
                        Response_OutBuffer += k.Substring(0, k.Length - 2) + "[" + k.Substring(k.Length - 1) + "]" + "=" +
                            RespFlds.GetString(k) + ",";
                        // The additional prompt and product texts are appended as given, after the
                        // fields.
                        if (AddtionalRespPrompts != "")
                            Response_OutBuffer += AddtionalRespPrompts;
                        if(AddtionalProductData!="")
                            Response_OutBuffer+= AddtionalProductData;
                        // Collapses doubled commas, such as the last field's comma followed by an
                        // appended text that starts with one.
                        Response_OutBuffer = Response_OutBuffer.Replace(",,", ",");
            }
            else
            {
                        // With no PromptCount_I entry, PromptsFlds is written field by field, but
                        // PromptReady and TenderCount are written as their bare values, with no
                        // name or type wrapper.
                        if (PromptsFlds.GetString("PromptCount_I") == "")
                        {
                            foreach (string k in PromptsFlds.Keys)
                            {
                                if (k == "PromptReady")
                                    Response_OutBuffer += PromptsFlds.GetString(k) + ",";
                                else if (k == "TenderCount")
                                    Response_OutBuffer += PromptsFlds.GetString(k) + ",";
                                else
                                    Response_OutBuffer += k.Substring(0, k.Length - 2) + "[" + k.Substring(k.Length - 1) + "]" + "=" +
                                        PromptsFlds.GetString(k) + ",";
                            }
                        }
                        else
                        {
                            // Otherwise PromptText0_S holds a flat comma list with seven entries
                            // per prompt: name, data type, mode, minimum length, maximum length,
                            // text and timeout. The count is buf.Length / 7 by integer division,
                            // so 14 entries give 2. If the entry count is not a multiple of seven,
                            // the last group reads past the array and throws
                            // IndexOutOfRangeException. Empty entries are dropped by the split,
                            // which shifts every later entry.
                            string[] buf = PromptsFlds.GetString("PromptText0_S").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            PromptsFlds["PromptCount_I"] = buf.Length / 7;
                            int i = 0;
                            for (int pos = 0; pos < buf.Length; pos++)
                            {
                                string optionapp = "";
                                // Each group is copied into the single-prompt keys; buf was split
                                // before the loop, so overwriting PromptText0_S with one prompt's
                                // text leaves the remaining groups intact.
                                this[Retalix_Prompts_Enums.PromptName0_S] = buf[pos];
                                this[Retalix_Prompts_Enums.PromptDataType0_S] = buf[pos+1];
                                this[Retalix_Prompts_Enums.PromptMode0_S] = buf[pos+2];
                                // Leading zeros are stripped from the lengths, so "08" gives "8";
                                // an all-zero length becomes "" and its key is removed, so that
                                // prompt is sent without it.
                                this[Retalix_Prompts_Enums.PromptMinLen0_I] = buf[pos+3].TrimStart(new char[]{'0'});
                                this[Retalix_Prompts_Enums.PromptMaxLen0_I] = buf[pos + 4].TrimStart(new char[] { '0' });
                                if (this[Retalix_Prompts_Enums.PromptMinLen0_I] == "")
                                    PromptsFlds.Remove("PromptMinLen0_I");
                                if (this[Retalix_Prompts_Enums.PromptMaxLen0_I] == "")
                                    PromptsFlds.Remove("PromptMaxLen0_I");
                                this[Retalix_Prompts_Enums.PromptText0_S] = buf[pos+5];
                                this[Retalix_Prompts_Enums.PromptTimeoutSec0_S] = buf[pos+6];
                                // Serializes every prompt field for this group, but includes
                                // PromptCount[I] only in the first group, since pos is 0 only on
                                // the first pass.
                                foreach (string k in PromptsFlds.Keys)
                                {
                                    if (!k.ToLower().Contains("promptcount") || pos == 0)
                                        optionapp = optionapp + k.Substring(0, k.Length - 2) + "[" + k.Substring(k.Length - 1) + "]" + "=" +
                                                         PromptsFlds.GetString(k) + ",";
                                }
                                // The first prompt keeps the 0 index; later ones have every "0["
                                // renamed, so for i = 1 "PromptName0[S]=X" becomes
                                // "PromptName1[S]=X".
                                if (i == 0)
                                    Response_OutBuffer += optionapp;
                                else
                                {
                                    Response_OutBuffer += optionapp.Replace("0[", i + "[");
                                }
                                i++;
                                // Together with the loop's own increment, this steps pos by 7 to
                                // the next group.
                                pos+=6;
                            }
                        }
            }
            // When the body is still empty, a progress text is set and the result is neither
            // NEED_MORE_PARAMS nor PROCESS_FINISHED, the body becomes the progress message
            // instead.
            if (Response_OutBuffer == "" && Display_POS_Progress !="" && resp!=Result_Codes_StartSessionEx.NEED_MORE_PARAMS && resp!=Result_Codes_StartSessionEx.PROCESS_FINISHED)
            {
                        Response_OutBuffer += ShowTransactionInProgress(ShowType1);
            }
            outBuffer.Append((byte)(Response_OutBuffer.Length / 256)); 
            outBuffer.Append((byte)(Response_OutBuffer.Length % 256));
            outBuffer.Append(Response_OutBuffer);
                    break;
                case Session_Command_Enum.CloseBatch:
                    break;
                default:
                    break;
            }
            return outBuffer.ToString();
        }

        /// <summary>
        /// Builds the four-field progress message; the parameter hides the static ShowType1, and
        /// callers in this class pass the static value. With Display_POS_Progress set to
        /// "Transaction In Progress...", the decoded result matches the field set that
        /// isKeepAlive_Msg checks.
        /// </summary>
        public string ShowTransactionInProgress(bool ShowType1)
        {
            if (ShowType1)
                return "IsShowMessage[B]=T,DisplayPOS[S]=" + Display_POS_Progress + ",CanTerminate[B]=N,ShowType[I]=1";
            else
                return "IsShowMessage[B]=T,DisplayPOS[S]=" + Display_POS_Progress + ",CanTerminate[B]=N,ShowType[I]=2";
        }

        /// <summary>
        /// Replies by returning the decoded field text in InBuffer under a reply header, with no
        /// HResult message; when ShowType1 is true, ShowType[I]=2 is rewritten to ShowType[I]=1.
        /// InBuffer is empty after DecodeRequest handles codes 11 and 12, so their echo body is
        /// empty.
        /// </summary>
        public string CreateEchoResponse()
        {
            ArrayByte outBuffer = new ArrayByte();
            outBuffer.Append(MessageId);
            outBuffer.Append("R");
            outBuffer.Append(((int)FunctionCode).ToString("D2"));
            outBuffer.Append((0).ToString("D11"));
            Response_OutBuffer = InBuffer;
            if(ShowType1)
            Response_OutBuffer = Response_OutBuffer.Replace("ShowType[I]=2","ShowType[I]=1");
            outBuffer.Append((byte)(Response_OutBuffer.Length / 256));
            outBuffer.Append((byte)(Response_OutBuffer.Length % 256));
            outBuffer.Append(Response_OutBuffer);
            return outBuffer.ToString();
        }

        /// <summary>
        /// Recognises a keep-alive by its content: exactly four decoded fields, namely
        /// CanTerminate, DisplayPOS, IsShowMessage and ShowType, with the display text "Transaction
        /// In Progress...". Any extra field or other text makes it an ordinary message.
        /// </summary>
        public bool isKeepAlive_Msg()
        {
            bool bIsKeepAlive=false;
            if (inReqFlds.Count == 4 && inReqFlds.Contains("CanTerminate_B") &&
                inReqFlds.Contains("DisplayPOS_S") && inReqFlds.Contains("IsShowMessage_B") &&
                inReqFlds.Contains("ShowType_I") &&
                inReqFlds.GetString("DisplayPOS_S") == "Transaction In Progress...")
            {
                bIsKeepAlive = true;
            }
            return bIsKeepAlive;
        }
        /// <summary>
        /// Member names are used verbatim as PromptsFlds keys, and their last character becomes the
        /// [T] type tag when CreateResponse writes them; PromptText0_S also carries the packed
        /// seven-entries-per-prompt list.
        /// </summary>
        public enum Retalix_Prompts_Enums
        { PromptCount_I,
         // for Session_Command_Enum.QuerySession 
            PromptName0_S,PromptDataType0_S,
            PromptMinLen0_I, PromptMaxLen0_I,PromptMode0_S,PromptSource0_S,
            PromptEncrypted0_B,PromptText0_S,PromptPrintText0_S,PromptTimeoutSec0_S,OperationalPrompt_B,
            InjectedScreenNumber_I,
            DisplayPOS_S,IsShowMessage_B,PromptType_I,
            ParamIndex_I,ResultMessage_S,
            CaptionMessage_S,
            ActionCount,
            ActionBuffer,
            SaveToEJ_B,DeclinedLoyaltyInvalid_B,
            UseCommonHeaderFooter_B,
            ClearPrintZones_B,
            SuppressPrinting_B,
            Max
        };

        /// <summary>
        /// Member names are the RespFlds keys written in query replies, with the last character
        /// used as the type tag.
        /// </summary>
        public enum Retalix_Response_Enums
        {ResultCode_S,ResultMessage_S,
            ReceiptMessage_S, ReceiptMessageEx1_S,
            ReceiptMessageEx2_S, MediaType_S, ShortCardName_S, FullCardName_S,
            ClearanceID_I, AccountNumber_S, FormattedAcct_S, ExpirationDate_E,
            IsOnline_B, SVCBalance_F, ReferenceNumber_S, MerchantId_S,
            AuthorizationNumber_S, AuthorizationDate_D, AuthorizationTime_T,
            CashbackLimit_F, RedeemedAmount_F, RedeemedPoints_I,
            BalanceDue_F, LoyaltyMessage_S, LoyaltyDollarAmt_F, LoyaltyAmount_F,
            ClubCardPoints_I, ClubCardNumber_S, ItemRestriction_I,
            TruckingCompanyName_S,TransSequence_I,
            AmountLimit_F,AmountLimitIncludesCashBack_B,DisplayCashBackAmount_B,AllowPartialCashBack_B,
            BillCoInvoiceNumber_S,AuthFee_B,EncryptionKey_S,ItemCount_I,
            
            ItemCodeX_S,ItemAmountLimitX_F,ItemVolumeLimitX_F,ItemDiscountX_F,ItemDiscountCountX_I,
            ItemDiscountX_Y_F,ItemDiscountTextX_Y_S,UseLSLimit_B,DeclineCode_S,
            PrintZonesCount_I,PrintZone0_S,
            PrintReceiptType0_S,
            ReceiptCopiesCount0_I,
            UseSlipFormatting0_B,PrintZone1_S,
            PrintReceiptType1_S,PrintZone2_S,
            PrintReceiptType2_S,PrintZone3_S,
            PrintReceiptType3_S,PromptName0_S,
            PromptDataType0_S,PromptMaxLen0_I,
            PromptMinLen0_I,PromptMode0_S,
            PromptSource0_S,PromptEncrypted0_B,
            PromptText0_S,PromptCount_I,
            IsDone_B,CouponId_I,
            TenderCount,TransAmount_F,
            OLAProductsCount_I,OLAProductCode0_S,
            OLAProductAmount0_F,TipAmount_F,
            PrintReceiptPrice_B,PrintReceiptTime_B,TransNumber_I,
            EntryMethod_S,MaskAccountNumber_B,SummaryReport_S,HostInstructions_S,
            OverfillAdjusted_B,SummaryBuffer_S,
            Odometer_S,
            Unit_S,
            OLABatchId_I ,
            SaveToEJ_B ,
            SuppressPrinting_B,
            OverfillAdjust_B,
            AmountOverPump_F,
            TicketDiscountAmount_F,
            OriginalTransType_S,
            DeclinedLoyaltyInvalid_B,
            RemoveLoyaltyTender_B,
            DirectBilledAmount_F,
            FundedAmount_F,
            Max};

        /// <summary>
        /// These are the result codes that CreateResponse writes; NEED_MORE_PARAMS switches a query
        /// reply to prompts, and the negative values pass through the "-0" trimming.
        /// </summary>
        public enum Result_Codes_StartSessionEx
        {//SessionResultCode
            PROCESS_FINISHED=0,
            PROCESS_NOT_FINISHED=-1,
            NEED_MORE_PARAMS=-2,
            GENERAL_ERROR=-3
        };

        /// <summary>
        /// Member names are the inReqFlds keys; decoding renames TerminalID[S] and IsFuelPrepay[B]
        /// so those incoming fields land on TerminalId_S and isFuelPrePay_B.
        /// </summary>
        public enum Retalix_Request_Enums
        {
            TerminalId_S,StoreNumber_S,PumpNumber_I,OperatorId_S,
            TransNumber_I,TransactionAmount_F,TransTaxAmount_F,
            TransactionDate_D,TransactionTime_T,EntryMethod_S,MediaType_S,
            Track2_S,Track1_S,AccountNumber_S,ExpirationDate_E,
            AuthorizationNumber_S,TransAmount_F,CashBackFee_F,CashBack_F,
            MICR_S,ABANumber_S,CheckNumber_S,LoyaltyTransAmount_F,BlockAmt_F,
            BlockQty_I,TenderSubCode_I,CorporateAccountNumber_S,CorporateShortCardName_S,
            CorporateTrack2Data_S,PIN_S,ItemCount_I,ItemCodeX_S,ItemNameX_S,ItemDepCodeX_S,
            ItemDepNameX_S,ItemCodeQtyX_I,ItemCodeAmtX_F,ItemWeightX_F,ItemSerialCodeX_S,
            ItemTypeX_S,ItemUPC0_S,ItemCodeQty0_I,ItemCodeAmt0_F,ExtendedPIN_S,DL_S,SID_S,SSN_S,
            StateCode_S,MICRType_S,IsStored_B,OverrideDecline_B,WaitRespSec_I,OLAAcctNbr_S,
            SystemID_I,NtkCardID_S,VoiceMsg_S,LocalAuthLimit_F,PreferedTrack_I,PreAuthAmt_F,
            PumpAmountLimit_F,StandInOK_B,MaxStandIn_F,IsFleet_B,NtkCount_I,NtkCatX_S,NtkTotX_F,
            NtkTotNoTaxX_F,NtkUPrcX_F,NtkQtyX_F,NtkTypeX_S,NtkUTaxX_F,IsFuelOnly_B,TransBalanceAmount_F,
            TransNumberOriginal_I,TipAmount_F,DiscountTotal_F,TransactionType_I ,
            isFuel_B ,IsFillUp_B,isFuelPrePay_B,ShortCardName0_S,TenderID0_I,
            DalsanorOriginalTransType_S
        };
        public enum Retalix_Transaction_Type
            { SALE,AUTHORIZE,COMPLETE,RETURN,
              VOID,FORCEPOST,CHECK,CHECKVOID,
              ACTIVATE,BLOCKACTIVATION,RECHARGE,INQUIRY,
              HISTORY,DEACTIVATE,UNCHARGE,SELLPIN,
              PINRECHARGE,VOIDPIN,ISONLINE};
        public enum Results_Transaction_Processing
        { Approved = 0000,Successful_receipt_of_batch_totals=0001,
          Failed_to_pass_self_check_or_denied_by_the_HOST_system=101,
          Card_expired = 102, Transaction_has_been_declined = 103,
          Debit_network_is_down = 104, State_code_invalid = 105,
          Transaction_data_is_invalid_or_formatted_incorrectly_by_the_site = 106,
          Host_is_experiencing_system_problem=107,
          Use_alternate_authorization_method = 108,
          Call_center_for_voice_authorization = 109,
          Excessive_debit_PIN_errors=110,
          Void_has_no_target_on_host_system=111,
          Insufficient_funds=112,
          Void_amount_does_not_match_the_target_transaction_on_the_host=113,
          Void_account_number_does_not_match_the_target_transaction_on_the_host=114,
          Invalid_driver_number=115,
          Invalid_vehicle_number=116,
          Merchant_ID_error=117,
          PIN_error=118,
          Batch_was_closed_out_of_balance=119,
          Transaction_is_declined_and_the_card_should_retrieved_from_the_customer=120,
          Transaction_is_declined=121,
          Date_Time_error=122,
          Card_not_accepted_by_the_merchant=123,
          Unknown_error=124,
          Bad_Swipe=125,
          Card_not_valid=126,
          Amount_outside_range=127,
          Unknown_Prompt_Id=128,
          Invalid_Prod_Id=129,
          Restricted_Account_Number=130,
          Check_ID_prompting_=131,
          SAF_attempt_failed=200,
          Check_Override_Decline=405
        };
        

 

        /// <summary>
        /// Resets per-message state for reuse: FunctionCode becomes EndSession, and setting
        /// SessionID to "" stores eleven zeros. PromptsFlds, Display_POS_Progress, ActiveSessionID,
        /// isFirstQuery and the static ShowType1 keep their values.
        /// </summary>
        public void Clear()
        {
            MessageId = "";
            FunctionDirection = "";
            FunctionCode = Session_Command_Enum.EndSession;
            SessionID = "";
            InBuffer = "";
            TransactionType = "";
            Original_TransactionType = "";
            Response_HResult = 0;
            Response_HResultMessage = "S_OK";
            Response_Result = 0;
            Response_OutBuffer = "";
            inReqFlds.Clear();
            RespFlds.Clear();
            AddtionalRespPrompts = "";
            AddtionalProductData = "";
            AdditionalParms.Clear();
            currentStatus = Result_Codes_StartSessionEx.PROCESS_NOT_FINISHED;
        }

        public void SetProgressMessage(string dispMessage)
        {
        }

        /// <summary>
        /// Parses a bare field list with no header, using the FunctionCode already set to pick
        /// AdditionalParms or inReqFlds. Fields are split on commas, so a value cannot contain one;
        /// entries with no '=' or starting with '=' are skipped, and a repeated key keeps its last
        /// value.
        /// </summary>
        public void DecodeContentOnly(string InBuffer_new)
        {
            InBuffer = InBuffer_new; 
            // Renames incoming field names to the spelling of the request enum, so the indexers
            // find them.
            InBuffer=InBuffer.Replace("TerminalID[S]=","TerminalId[S]=").Replace("OperatorID[I]","OperatorId[I]").Replace("IsFuelPrepay[B]", "isFuelPrePay[B]");

            String[] fields = InBuffer.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string fld in fields)
            {
                int pos = fld.IndexOf('=');
                if (pos > 0)
                {
                    string fID = fld.Substring(0, pos).Trim().Replace("[", "_").Replace("]", "");
                    string vID = fld.Substring(pos + 1);
                    // Values are trimmed unless the key ends in S: "PumpNumber[I]= 3 " gives key
                    // PumpNumber_I and value "3", while string values keep their spaces.
                    if (!fID.EndsWith("S"))
                        vID = vID.Trim();
                    if (this.FunctionCode == Session_Command_Enum.AddParams)
                        AdditionalParms[fID] = vID;
                    else
                        inReqFlds[fID] = vID;
                }
            }

        }

        /// <summary>
        /// Reads the same 24-character header as DecodeRequest, but only a QuerySession ("02")
        /// message longer than 31 characters has a body: a '0' at offset 31 puts the field list at
        /// offset 43, any other character puts it at 44, and no length prefix is read. Other codes
        /// leave InBuffer empty and the field tables unchanged.
        /// </summary>
        public void DecodeResponse(string inReq)
        {
            // The header needs at least 24 characters; a shorter message makes Substring throw
            // ArgumentOutOfRangeException.
            MessageId = inReq.Substring(0, 10);
            FunctionDirection = inReq.Substring(10, 1);
            mFunctionCode = inReq.Substring(11, 2);
            SessionID = inReq.Substring(13, 11);
            InBuffer = "";

            int idx;
            if (inReq.Length > 31 && this.mFunctionCode == "02")
            {
                idx = 0;
                if (inReq.Substring(31, 1) == "0")
                    idx = 43;
                else
                    idx = 44;
                // An offset at or past the end leaves InBuffer empty.
                if (idx < inReq.Length)
                    InBuffer = inReq.Substring(idx);
            }

            if (InBuffer != "")
            {
                InBuffer=InBuffer.Replace("TerminalID[S]=","TerminalId[S]=").Replace("OperatorID[I]","OperatorId[I]").Replace("IsFuelPrepay[B]", "isFuelPrePay[B]");

                String[] fields = InBuffer.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string fld in fields)
                {
                    int pos = fld.IndexOf('=');
                    if (pos > 0)
                    {
                        string fID = fld.Substring(0, pos).Trim().Replace("[", "_").Replace("]", "");
                        string vID = fld.Substring(pos + 1);
                        if (!fID.EndsWith("S"))
                            vID = vID.Trim();
                        if (this.FunctionCode == Session_Command_Enum.AddParams)
                            AdditionalParms[fID] = vID;
                        else
                            inReqFlds[fID] = vID;
                    }
                }
            }
        }
        /// <summary>
        /// After the header, codes 11 and 12 carry no fields, code 10 keeps the rest of the text
        /// raw in InBuffer without parsing it, and every other code reads two length-prefixed
        /// strings with GetString: the field list, then the transaction type. The field list is
        /// split and stored the way DecodeContentOnly does it, with two additions: NUL trimming of
        /// the last field and capture of OriginalTransType_S.
        /// </summary>
        public void DecodeRequest(string inReq)
        {
            MessageId = inReq.Substring(0, 10);
            FunctionDirection = inReq.Substring(10, 1);
            mFunctionCode = inReq.Substring(11, 2);
            SessionID = inReq.Substring(13, 11);
            InBuffer = "";
            if ( mFunctionCode == "11" || mFunctionCode == "12"  || mFunctionCode == "10")
            {
                if (mFunctionCode == "10")
                {
                    int i = 24;
                    // Returning here skips the renames and field parsing, so inReqFlds is left as
                    // it was.
                    InBuffer = inReq.Substring(i);
                    return;
                }
            }
            else
            {
                int i = 24;
                // Each read is guarded, so a request that ends after the header or after the field
                // list leaves the remaining values empty.
                if (i < inReq.Length)
                    InBuffer = GetString(inReq, ref i);
                if (i < inReq.Length)
                    TransactionType = GetString(inReq, ref i);
            }

            if (InBuffer != "")
            {
                InBuffer=InBuffer.Replace("TerminalID[S]=","TerminalId[S]=").Replace("OperatorID[I]","OperatorId[I]").Replace("IsFuelPrepay[B]", "isFuelPrePay[B]");


                String[] fields = InBuffer.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 0)
                {
                    // The length-prefixed text can hold a NUL inside its declared length, so the
                    // last field is cut at its first NUL unless that NUL is the field's first
                    // character.
                    string partline = fields[fields.Length - 1];
                    char endOfStr = '\0';
                    int p1 = partline.IndexOf(endOfStr.ToString());
                    if (p1 > 0)
                        fields[fields.Length - 1] = fields[fields.Length - 1].Substring(0, p1);

                }
                foreach (string fld in fields)
                {
                    int pos = fld.IndexOf('=');
                    if (pos > 0)
                    {
                        string fID = fld.Substring(0, pos).Trim().Replace("[", "_").Replace("]", "");
                        string vID = fld.Substring(pos + 1);
                        if (!fID.EndsWith("S"))
                            vID = vID.Trim();
                        if (this.FunctionCode == Session_Command_Enum.AddParams)
                            AdditionalParms[fID] = vID;
                        else
                        {
                            inReqFlds[fID] = vID;
                            // OriginalTransType_S is also copied to Original_TransactionType,
                            // which Clear resets.
                            if (fID == "OriginalTransType_S")
                                Original_TransactionType = vID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a request in the layout DecodeRequest reads: a zero-padded 10-character message
        /// ID, direction "T", the two-digit function code and a zero-padded 11-character session
        /// ID, then the field list and trans_type, each behind a GetString length prefix. inReqFlds
        /// is cleared and refilled with the amount, a fixed store number, the invoice as
        /// TransNumber_I and the terminal, so fields decoded earlier are lost.
        /// </summary>
        public string CreateRequest(Session_Command_Enum iFunctionCode, string iMessageId, string iSessionId, string trans_type, string invoice, string terminal, string amount)
        {
            inReqFlds.Clear();
            string messageId = iMessageId.PadLeft(10, '0');
            string functionDirection = "T";
            int col1 = (int)iFunctionCode;
            string functionCode = "" + col1.ToString("D2");
            string sessionId = iSessionId.PadLeft(11, '0');
            string outPutBuffer = messageId + functionDirection + functionCode + sessionId;
            this[Retalix_Request_Enums.TransAmount_F] = amount;
            this[Retalix_Request_Enums.StoreNumber_S] = "3388";
            this[Retalix_Request_Enums.TransNumber_I] = invoice;
            this[Retalix_Request_Enums.TerminalId_S] = terminal;
            string newStr = "";
            foreach (string k in inReqFlds.Keys)
                newStr = newStr + k.Substring(0, k.Length - 2) + "[" + k.Substring(k.Length - 1) + "]=" + inReqFlds.GetString(k) + ",";
            outPutBuffer += PutString(newStr);
            outPutBuffer += PutString(trans_type);
            return outPutBuffer;
        }

    }
}
