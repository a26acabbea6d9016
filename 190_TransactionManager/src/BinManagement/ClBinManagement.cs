/*
 * Classifies a payment card number into a short type code by matching its leading digits against
 * range tables read from text files under the application's BinFiles and DCCBins folders, with
 * hard-coded ranges and regular-expression patterns as the last resort. The single-argument GetBin
 * tries a host-mode special case, then fleet, EBT, gift and prefix-named files in that order, and
 * returns on the first hit; if none hits, it returns the type code plus "C". Both GetBin overloads
 * call the private GetcardType for a two-letter code and append a suffix such as "F", "D" or "C".
 * The AID overload chooses debit or credit from a comma-separated list of application identifiers.
 * ToCheckDCCBIN tests the card against a two-level set of master and detail DCC range files. All
 * range files use "%1E" and "%1D" markers with tilde-separated fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using ServiceManager.UtilityManager;

namespace TransactionManager.BinManagement
{
    /// <summary>
    /// Holds no instance state, and every call rereads the range files from disk, so edits to the
    /// folders take effect on the next lookup.
    /// </summary>
    public class ClBinManagement
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// To get Bin by Product
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public string GetBin(string cardNumber)
        {
            // These three reads run before the try block, so a null card number, one shorter than
            // six characters, or one whose first six characters are not digits throws to the
            // caller instead of reaching the logged fallback at the end.
            string Prefix = cardNumber.Substring(0, 2);
            // The first three digits choose which records the patterns below consider; e.g. card
            // 6011000000000004 gives "601", so only records whose range start begins with 601
            // match.
            string Emboss = cardNumber.Substring(0, 3);
            int EMBOSS = Convert.ToInt32(cardNumber.Substring(0, 6));
            // Suffix for the fallback result; with GetcardType it yields e.g. "VIC" for a 16-digit
            // card starting with 4 that no table claims.
            string CardType = "C";
            // Template that inserts the three-digit prefix unchanged into each record pattern.
            string strCondition = "{0}";
            string strHardDrive = AppDomain.CurrentDomain.BaseDirectory;
            // When this folder is missing, every table pass is skipped and the method returns the
            // fallback at the end.
            string strBinFileLocation = strHardDrive + "\\BinFiles";
            int nIndex = 6;
            string strCardType = string.Empty;
            try
            {
                // Checked before any file is read: in host mode 6, a card starting 04 or 05
                // returns "PLC" without consulting the tables.
                if ((Prefix == "04" || Prefix == "05") && ServiceManager.UtilityManager.AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    return "PLC";
                }
                if (Directory.Exists(strBinFileLocation))
                {
                    // The fleet, EBT and prefix passes share this one table and never clear it, so
                    // each lookup also sees the ranges added from every earlier file in this call;
                    // the gift pass does not use it.
                    SortedDictionary<Range, string> rangeTable = new SortedDictionary<Range, string>();
                    foreach (string fileName in Directory.GetFiles(strBinFileLocation, "FLEET*.txt", SearchOption.AllDirectories))
                    {
                        using (File.OpenText(fileName))
                        {
                            string fileText = File.ReadAllText(fileName, Encoding.UTF8);

                            // Matches a record header such as "%1EFL~601": the marker, letters for
                            // the type, a tilde, then the card's three-digit prefix as the start
                            // of the range, ignoring case.
                            string b = "%1E([a-zA-Z]+)~"+string.Format(strCondition, Emboss);
                            Regex r = new Regex(b, RegexOptions.IgnoreCase);
                            MatchCollection m = r.Matches(fileText);
                            foreach (Match match in m)
                            {
                                // A record ends at the next "%1E" marker, or at "%1D" when it is
                                // the last record in the file.
                                int endIndex = fileText.IndexOf("%1E", match.Index + 1, StringComparison.Ordinal);

                                if (endIndex == -1)
                                    endIndex = fileText.IndexOf("%1D", match.Index + 1, StringComparison.Ordinal);

                                // Offset 6 skips the three-character marker, two type letters and
                                // the tilde, so this assumes the type has exactly two letters;
                                // e.g. "%1EFL~601100~601199%1E" gives "601100~601199", which
                                // splits into start and end. If neither marker follows, the
                                // negative length throws and the whole method ends in the
                                // fallback.
                                string sub = fileText.Substring(match.Index + 6, endIndex - match.Index - 6);
                                string[] strRange = sub.Split('~');

                                // Characters 3 and 4 of the match are the type letters after the
                                // marker, stored as the table value.
                                string cardType = match.Value.Substring(3, 2);

                                // Fleet ranges are compared on at most six digits; a shorter
                                // range start is padded to six digits for the card lookup below.
                                nIndex = (strRange[0].Length < 6) ? strRange[0].Length : 6;

                                try
                                {

                                    // Start "6011" and end "6019" give nIndex 4 and the range
                                    // 601100 to 601999: zeros pad the start and nines pad the end,
                                    // so a short range covers every six-digit prefix beneath it.
                                    // The end is cut to the start's length, so an end shorter than
                                    // the start throws. Any parse failure, or an Add rejected
                                    // because the table already holds an equal key, drops only
                                    // that record.
                                    rangeTable.Add(new Range(int.Parse(strRange[0].Substring(0, nIndex).PadRight(6, '0')), int.Parse(strRange[1].Substring(0, nIndex).PadRight(6, '9'))), cardType);
                                }
                                catch
                                {
                                }
                            }
                            var f = new RangeDictionary();
                            // The lookup runs after each fleet file on the card's first six
                            // digits; a non-empty result returns the type code plus "F", e.g.
                            // "WXF", and later files and passes are not read.
                            var result = f.Lookup(int.Parse(cardNumber.Substring(0, 6)), rangeTable);
                            if (!string.IsNullOrEmpty(result))
                                return (GetcardType(cardNumber) + "F");
                        }
                    }

                    nIndex = 6;
                    // EBT files are parsed like the fleet files, but a hit returns the fixed code
                    // "EBT" whatever the card type.
                    foreach (string fileName in Directory.GetFiles(strBinFileLocation, "EBT*.txt", SearchOption.AllDirectories))
                    {
                        using (File.OpenText(fileName))
                        {
                            string fileText = File.ReadAllText(fileName, Encoding.UTF8);

                            string b = "%1E([a-zA-Z]+)~"+string.Format(strCondition, Emboss);
                            Regex r = new Regex(b, RegexOptions.IgnoreCase);
                            MatchCollection m = r.Matches(fileText);
                            foreach (Match match in m)
                            {
                                Console.WriteLine(match.Value+"INDEX:"+match.Index);
                                int endIndex = fileText.IndexOf("%1E", match.Index + 1, StringComparison.Ordinal);

                                if (endIndex == -1)
                                    endIndex = fileText.IndexOf("%1D", match.Index + 1, StringComparison.Ordinal);

                                string sub = fileText.Substring(match.Index + 6, endIndex - match.Index - 6);
                                string[] strRange = sub.Split('~');

                                string cardType = match.Value.Substring(3, 2);

                                // EBT ranges are compared on at most six digits, as in the fleet
                                // pass; a shorter range start is padded to six digits.
                                nIndex = strRange[0].ToString().Length < 6 ? strRange[0].ToString().Length : 6;
                                try
                                {
                                    rangeTable.Add(new Range(int.Parse(strRange[0].Substring(0, nIndex).PadRight(6, '0')), int.Parse(strRange[1].Substring(0, nIndex).PadRight(6, '9'))), cardType);
                                }
                                catch
                                {
                                }
                            }
                            var f = new RangeDictionary();
                            // Each lookup covers every range added so far, including those from
                            // earlier EBT files.
                            var result = f.Lookup(int.Parse(cardNumber.Substring(0, 6)), rangeTable);
                            if (!string.IsNullOrEmpty(result))
                                return ("EBT");
                        }
                    }

                    nIndex = 6;
                    // Gift files are split on "%1E" rather than matched by pattern; each chunk
                    // that has a tilde is read as label~start~end after "%1D###" is removed, so
                    // the last record's end parses. The bounds are compared as whole numbers with
                    // the six-digit prefix, e.g. "GC~600000~600999" holds card prefix 600123. A
                    // bound that does not parse throws the whole method into the fallback.
                    foreach (string fileName in Directory.GetFiles(strBinFileLocation, "GIFT*.txt", SearchOption.AllDirectories))
                    {
                        using (File.OpenText(fileName))
                        {
                            string fileText = File.ReadAllText(fileName, Encoding.UTF8);

                            const string strTable = "%1E";
                            string[] tablePart = fileText.Split(new[] { strTable }, StringSplitOptions.None);

                            foreach (string strtablePart in tablePart)
                            {
                                if (strtablePart.Contains("~"))
                                {
                                    string partBin = strtablePart;
                                    partBin = strtablePart.Replace("%1D###", string.Empty);
                                    string[] pBin = partBin.Split('~');

                                    int firstbin = Convert.ToInt32(pBin[1]);
                                    int secondbin = Convert.ToInt32(pBin[2]);

                                    if (EMBOSS >= firstbin && EMBOSS <= secondbin)
                                    {
                                        // Returned without calling GetcardType, so gift hits carry
                                        // no type code.
                                        return "GCC";
                                    }
                                }
                            }
                        }
                    }

                    nIndex = 6;
                    // The last pass reads files named after the card's first two digits, e.g.
                    // "40*.txt" for a card starting 40, in the same record format as the fleet
                    // files.
                    foreach (string fileName in Directory.GetFiles(strBinFileLocation, Prefix + "*.txt", SearchOption.AllDirectories))
                    {
                        using (File.OpenText(fileName))
                        {
                            string fileText = File.ReadAllText(fileName, Encoding.UTF8);

                            string b = "%1E([a-zA-Z]+)~"+string.Format(strCondition, Emboss);
                            Regex r = new Regex(b, RegexOptions.IgnoreCase);
                            MatchCollection m = r.Matches(fileText);
                            foreach (Match match in m)
                            {
                                int endIndex = fileText.IndexOf("%1E", match.Index + 1);

                                if (endIndex == -1)
                                    endIndex = fileText.IndexOf("%1D", match.Index + 1);

                                string sub = fileText.Substring(match.Index + 6, endIndex - match.Index - 6);
                                string[] strRange = sub.Split('~');

                                string cardType = match.Value.Substring(3, 2);
                                int len = strRange[0].ToString().Length;
                                // A range start longer than six digits is compared directly as a
                                // long on that many leading card digits, because the table keys
                                // are only six digits wide.
                                if (len > 6)
                                {
                                    // E.g. start "45678901" and end "45678999": the card's first
                                    // eight digits are compared as a long, and a hit returns the
                                    // type code plus "D", or "DBD" when GetcardType gives "XX",
                                    // without using the table.
                                    long cardNo = long.Parse(cardNumber.Substring(0, len));
                                    if (cardNo >= long.Parse(strRange[0]) && cardNo <= long.Parse(strRange[1]))
                                    {
                                        strCardType = GetcardType(cardNumber);
                                        return strCardType == "XX" ? "DBD" : strCardType + "D";
                                    }
                                }
                                else
                                {
                                    // nIndex is 6 here and len is at most 6, so it stays 6: the
                                    // start is zero-padded and the end, cut to len characters, is
                                    // nine-padded to six digits, as in the fleet pass.
                                    nIndex = strRange[0].ToString().Length > nIndex ? strRange[0].ToString().Length : nIndex;
                                    try
                                    {
                                        rangeTable.Add(new Range(int.Parse(strRange[0].Substring(0, len).PadRight(nIndex, '0')), int.Parse(strRange[1].Substring(0, len).PadRight(nIndex, '9'))), cardType);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Restores the six-digit width that the lookup below uses for the
                                // card prefix.
                                nIndex = 6;
                            }
                            var f = new RangeDictionary();
                            // A hit in the shared table gives the same result as the long-range
                            // branch: the type code plus "D", or "DBD" for an unrecognised card.
                            var result = f.Lookup(int.Parse(cardNumber.Substring(0, nIndex)), rangeTable);
                            if (!string.IsNullOrEmpty(result))
                            {
                                strCardType = GetcardType(cardNumber);
                                return strCardType == "XX" ? "DBD" : strCardType + "D";
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception from file access, parsing or lookup in any pass stops the search
                // here, and the method then returns the same fallback as when nothing matched.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in GetBin : " + ex.Message);
            }
            // Default credit result, e.g. "MCC" for a card that GetcardType classes as MC.
            return (GetcardType(cardNumber) + CardType);
        }

        /// <summary>
        /// To get Card Type
        /// </summary>    
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        private string GetcardType(string cardNumber)
        {
            //ANCILLARY
            if (cardNumber.IndexOf("501486", StringComparison.Ordinal) == 0 && cardNumber.Length == 19)
            {
                // Each special prefix needs its exact length, so a 16-digit number starting 501486
                // skips this branch and goes on to the later checks.
                return "FO";
            }
            else if (cardNumber.IndexOf("707685", StringComparison.Ordinal) == 0 && cardNumber.Length == 17)
            {
                return "FW";
            }
            else if (cardNumber.IndexOf("707649", StringComparison.Ordinal) == 0 && cardNumber.Length == 17)
            {
                return "FM";
            }
            else if (cardNumber.IndexOf("7088", StringComparison.Ordinal) == 0 && cardNumber.Length == 19)
            {
                // Only a four-digit prefix, 7088, is checked here, together with a length of 19.
                return "VG";
            }

            if (cardNumber.IndexOf("55", StringComparison.Ordinal) == 0 || cardNumber.IndexOf("448", StringComparison.Ordinal) == 0 || cardNumber.IndexOf("461", StringComparison.Ordinal) == 0)
            {
                // Only numbers starting 55, 448 or 461 reach this table. Their first six digits
                // are looked up, e.g. 556500 lies in the "MC" range 556100 to 556599. A non-empty
                // result is returned as it is; otherwise the number falls through to the patterns
                // below.
                var rangeTableMCandVC = new SortedDictionary<Range, string>
                {
                    {new Range(553231, 553380), "MC"},
                    {new Range(556083, 556099), "MC"},
                    {new Range(556100, 556599), "MC"},
                    {new Range(556700, 556999), "MC"},

                    {new Range(448460, 448611), "VI"},
                    {new Range(448613, 448615), "VI"},
                    {new Range(448617, 448674), "VI"},
                    {new Range(448676, 448686), "VI"},
                    {new Range(448688, 448699), "VI"},
                    {new Range(461400, 461499), "VI"},
                    {new Range(480700, 480700), "VI"}

                };
                var f = new RangeDictionary();
                var mcresult = f.Lookup(int.Parse(cardNumber.Substring(0, 6)), rangeTableMCandVC);
                if (!string.IsNullOrEmpty(mcresult))
                    return mcresult;
            }

            //wex
            if (cardNumber.IndexOf("690046", StringComparison.Ordinal) == 0 && cardNumber.Length == 19)
            {
                // Prefix 690046 with exactly 19 digits.
                return "WX";
            }
            {
                // A 4 followed by 12 or 15 digits, i.e. 13- or 16-digit numbers.
                Regex regexVisa = new Regex("^4[0-9]{12}(?:[0-9]{3})?$");
                // The alternatives cover the prefixes 51 to 55 and 2221 to 2720, each 16 digits in
                // total.
                Regex regexMasterCard = new Regex("((5[1-5])[0-9]{14})|((222[1-9])[0-9]{12})|((22[3-9])[0-9]{13})|((2[3-6])[0-9]{14})|((27[01])[0-9]{13})|((2720)[0-9]{11}$)");
                // 34 or 37, then 13 characters from digits, capital letters or '|', then one
                // capital letter: 16 characters; the next pattern takes the plain 15-character
                // form.
                Regex regexAMEX = new Regex("^3[47][0-9|A-Z]{13}[A-Z]{1}$");
                Regex regexAMEX1 = new Regex("^3[47][0-9|A-Z]{13}$");
                // 300 to 305, 36 or 38, then 11 digits: 14 in total.
                Regex regexDiner = new Regex("^3(?:0[0-5]|[68][0-9])[0-9]{11}$");
                // Prefixes 6011, 65, 644 to 649 and 622126 to 622925, with any number of following
                // digits.
                Regex regexDiscover = new Regex("^(6011|65|64[4-9]|62212[6-9]|6221[3-9]|622[2-8]|6229[01]|62292[0-5])[0-9]{0,}$");
                // Matches any number starting with 5 or 6, so every such number that the earlier
                // patterns do not claim returns "NV" here.
                Regex regexStarNine = new Regex("^(62[4]|[5]|[6])[0-9]{0,}$");
                // 2131 or 1800 followed by 11 digits, or 35 plus three digits followed by 11
                // digits.
                Regex regexJCB = new Regex("^(?:2131|1800|35\\d{3})\\d{11}$");
                Regex regexMaestro = new Regex("^(5[06789]|6)[0-9]{0,}$");

                // The first matching pattern wins, so order settles overlaps; e.g.
                // 6011000000000004 matches the Discover pattern before the 5-or-6 pattern. "XX"
                // means no pattern matched, and GetBin turns that into "DBD" on debit hits.
                if (regexVisa.IsMatch(cardNumber))
                    return "VI";
                else if (regexMasterCard.IsMatch(cardNumber))
                    return "MC";
                else if (regexAMEX.IsMatch(cardNumber))
                {
                    return "AX";
                }
                else if (regexAMEX1.IsMatch(cardNumber))
                {
                    return "AX";
                }
                else if (regexDiner.IsMatch(cardNumber))
                    return "DC";
                else if (regexDiscover.IsMatch(cardNumber))
                    return "NV";
                else if (regexStarNine.IsMatch(cardNumber))
                    return "NV";
                else if (regexJCB.IsMatch(cardNumber))
                    return "JB";
                else if (regexMaestro.IsMatch(cardNumber))
                    return "MC";
                else
                    return "XX";
            }
        }

        /// <summary>
        /// To get Bin by AID
        /// </summary>
        /// <param name="AID"></param>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public string GetBin(string AID, string cardNumber)
        {
            // Picks debit ("D") or credit ("C") by whether the AID appears in any DebitAid.txt
            // under BinFiles, and puts GetcardType's code in front. The folder is not checked
            // first, so a missing folder throws and the method returns an empty string.
            string strHardDrive = AppDomain.CurrentDomain.BaseDirectory;
            string strBinFileLocation = strHardDrive + "\\BinFiles";
            string Bin = string.Empty;
            try
            {
                // Every DebitAid.txt in any subfolder is read; the break below leaves only the
                // current file's loop, so later files are still read.
                foreach (string fileName in Directory.GetFiles(strBinFileLocation, "DebitAid.txt", SearchOption.AllDirectories))
                {
                    Console.WriteLine("File Names:" + fileName + "\n");
                    using (File.OpenText(fileName))
                    {
                        string fileText = File.ReadAllText(fileName, Encoding.UTF8);
                        // The file holds one comma-separated list. Entries are trimmed and
                        // upper-cased but the AID is not, so a lower-case AID never matches.
                        string[] strAids = fileText.Trim().Split(',');
                        for (int m = 0; m <= strAids.Length - 1; m++)
                        {
                            string DebitAids = strAids[m].Trim().ToUpper();
                            // This tests containment, not equality: entry "A0000000042203" also
                            // matches AID "A000000004". Contains runs before the length test, so a
                            // null AID throws into the catch and yields an empty string, while an
                            // empty AID counts as no match.
                            if ((DebitAids.Contains(AID)) && (AID.Length > 0))
                            {
                                Bin = AID.Trim();
                                break;
                            }
                        }
                    }
                }
                // E.g. a listed AID with a card that GetcardType reads as MC gives "MCD"; an
                // unlisted AID gives "MCC".
                if (!(string.IsNullOrEmpty(Bin)))
                {
                    Bin = GetcardType(cardNumber) + "D";
                }
                else
                {
                    Bin = GetcardType(cardNumber) + "C";
                }
            }
            catch (Exception ex)
            {
                // An empty string marks failure here, whereas the card-number overload falls back
                // to a credit code.
                log.Error("Exception in getting AID :- " + ex.Message);
                Bin = string.Empty;
            }
            return Bin;
        }

        //To Check DCC BIN//
        public static bool ToCheckDCCBIN(string cardNumber)
        {
            // This flag is only ever set to false; true is returned solely from the inner match.
            bool boolDCCBIN = false;
            string b, len1, len2;
            int cNumber;
            try
            {
                // The first three digits select the master ranges; a card number that is shorter
                // or not numeric throws here, and the method returns false.
                int EMBOSS = Convert.ToInt32(cardNumber.Substring(0, 3));
                // The folder name is appended to the base directory with no separator added.
                string strBinFileLocation = AppDomain.CurrentDomain.BaseDirectory.ToString() + "DCCBins";
                log.Info("Folder path for DCC Bins = " + strBinFileLocation);

                if (Directory.Exists(strBinFileLocation))
                {
                    // Each master chunk is label~start~end once "%1D" is removed. A three-digit
                    // prefix within start..end selects detail files named "*start_end.txt"; e.g.
                    // master range 400~499 leads to files ending "400_499.txt". Integer conversion
                    // drops leading zeros from these names.
                    foreach (string fileName in Directory.GetFiles(strBinFileLocation, "DCCMASTER_BIN*.txt", SearchOption.AllDirectories))
                    {
                        using (File.OpenText(fileName))
                        {
                            string fileText = File.ReadAllText(fileName, Encoding.UTF8);

                            const string strTable = "%1E";
                            string[] tablePart = fileText.Split(new[] { strTable }, StringSplitOptions.None);

                            foreach (string strtablePart in tablePart)
                            {
                                if (strtablePart.Contains("~"))
                                {
                                    string partBin = strtablePart;
                                    partBin = strtablePart.Replace("%1D", string.Empty);
                                    string[] pBin = partBin.Split('~');

                                    int firstbin = Convert.ToInt32(pBin[1]);
                                    int secondbin = Convert.ToInt32(pBin[2]);

                                    if (EMBOSS >= firstbin && EMBOSS <= secondbin)
                                    {
                                        b = "*" + firstbin + "_" + secondbin + ".txt";

                                        foreach (var fileName1 in Directory.GetFiles(strBinFileLocation, b, SearchOption.AllDirectories))
                                        {
                                            using (File.OpenText(fileName1))
                                            {
                                                // Reassigning fileText and tablePart does not
                                                // disturb the outer foreach, which keeps enumerating
                                                // the master array it began with.
                                                fileText = File.ReadAllText(fileName1, Encoding.UTF8);
                                                tablePart = fileText.Split(new[] { strTable }, StringSplitOptions.None);

                                                foreach (string strtablepart1 in tablePart)
                                                {
                                                    if (strtablepart1.Contains("~"))
                                                    {
                                                        partBin = strtablepart1.Replace("%1D", string.Empty);
                                                        pBin = partBin.Split('~');
                                                        firstbin = Convert.ToInt32(pBin[1]);
                                                        secondbin = Convert.ToInt32(pBin[2]);
                                                        // Each bound's digit count sets how many leading
                                                        // card digits it is compared with; e.g. bounds 4111
                                                        // and 411199 compare the first four digits with 4111
                                                        // and the first six with 411199, so a card starting
                                                        // 411123 matches.
                                                        len1 = firstbin.ToString();
                                                        len2 = secondbin.ToString();

                                                        cNumber = Convert.ToInt32(cardNumber.Substring(0, len1.Length));
                                                        int cNumber1 = Convert.ToInt32(cardNumber.Substring(0, len2.Length));

                                                        if (cNumber >= firstbin && cNumber1 <= secondbin)
                                                        {
                                                            // The first matching detail range returns true at
                                                            // once, and the remaining files are not read.
                                                            return true;
                                                        }
                                                        else
                                                        {
                                                            boolDCCBIN = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        boolDCCBIN = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at info level, and the method then returns false.
                log.Info("00000 - Error in ToCheckDCCBIN :- " + ex.Message);

            }
            return boolDCCBIN;
        }
    }
}
