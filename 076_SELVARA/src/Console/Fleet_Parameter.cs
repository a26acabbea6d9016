/*
 * Translates product codes between the POS and fleet schemes using the app's rows of
 * fleet_product_mapping.db, and rewrites codes per store from fleet_product_override_by_store.db.
 * Fleet_Product_Mappings loads each matching row into two lookup tables, one keyed by POS code and
 * one by fleet code (column 3). Its mapping methods turn Merch or Ftype arrays into fleet-coded
 * copies and add unknown codes to a caller-supplied string; any unknown code makes the whole
 * result null. The sum variants instead fold items that share a fleet code into one entry. Both
 * reload methods must run before any lookup, because until then the tables are empty and every
 * lookup misses.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SELVARA.Console {
    /// <summary>
    /// Both lookup tables hold the same split row arrays, so every accessor reads columns by index
    /// from a row found by POS code or by fleet code.
    /// </summary>
    public class Fleet_Product_Mappings {
        /// <summary>
        /// Every non-empty line of the last loaded file, including the first line that the load
        /// loop skips.
        /// </summary>
        public string[] linedata;

        /// <summary>
        /// Maps a fleet-coded Ftype back to a new Ftype whose id is column 2 of its row, keeping
        /// qty, amt and prodDisallowed. An unknown code gives null, as does an exception after it
        /// is logged; null input is returned as is.
        /// </summary>
        public Ftype reverse_do_product_token_mapping(Ftype newaFtype) {
            try {
                if (newaFtype == null) return newaFtype;
                Ftype newFtype = null;
                if (hlinedata_fleet.Contains(newaFtype.id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[newaFtype.id];
                    // For a row loaded from a range such as "100-102", column 2 is that range
                    // text, so the rebuilt id is the range rather than a single code.
                    newFtype = new Ftype(linedata2[2], newaFtype.qty, newaFtype.amt, newaFtype.prodDisallowed);
                }
                return newFtype;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Reverse Product Token Mapping: Response:  ");
                return null;
            }
        }

        /// <summary>
        /// Returns the whole mapping row for a POS code, or null when the code is not in the table.
        /// </summary>
        public string[] get_mapping_byPOSCode(string posCode) {
            string[] linedata2 = null;
            if (hlinedata_pos.Contains(posCode)) {
                linedata2 = (string[])hlinedata_pos[posCode];
            }
            return linedata2;
        }

        /// <summary>
        /// Falls back to the POS code itself when no row exists, so callers always get a usable
        /// code; a mapped code gives column 3.
        /// </summary>
        public string GetFleetProductCode(string posCode) {
            string[] linedata2 = get_mapping_byPOSCode(posCode);
            if (linedata2 != null && linedata2.Length != 0) {
                return linedata2[3];
            }
            else {
                return posCode;
            }
        }

        /// <summary>
        /// Merch counterpart of the Ftype reverse lookup: keeps qty and amt, returns null on a miss
        /// or an exception.
        /// </summary>
        public Merch reverse_do_product_token_mapping(Merch newaMerch) {
            try {
                if (newaMerch == null) return newaMerch;
                Merch newM = null;
                if (hlinedata_fleet.Contains(newaMerch.id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[newaMerch.id];
                    newM = new Merch(linedata2[2], newaMerch.qty, newaMerch.amt);
                }
                return newM;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Merch Reverse Product Token Mapping: Response:  ");
                return null;
            }
        }
    
        /// <summary>
        /// Convenience overload that passes no reverse map and no forward map.
        /// </summary>
        public Merch[] do_product_token_mapping(Merch[] amerch, ref string merch_missing_products) {
            return do_product_token_mapping(amerch, ref merch_missing_products, null);
        }

        public Merch[] do_product_token_mapping(Merch[] amerch, ref string merch_missing_products, Collection.HashtableIgnoreCase revMapProductCode) {
            return do_product_token_mapping(amerch, ref merch_missing_products, revMapProductCode, null);
        }

        /// <summary>
        /// Maps each Merch by its POS id to a new Merch carrying the fleet code. It is all or
        /// nothing: if any id has no row, the ids go to the log and to merch_missing_products, and
        /// null is returned even though the other items mapped. Null input returns null, and an
        /// empty array returns an empty array.
        /// </summary>
        public Merch[] do_product_token_mapping(Merch[] amerch, ref string merch_missing_products, Collection.HashtableIgnoreCase revMapProductCode, Collection.HashtableIgnoreCase mapProductCode) {
            try {
                if (amerch == null) return amerch;
                List<Merch> lamerch = new List<Merch>();
                Dictionary<string, int> dMerchPos = new Dictionary<string, int>();
                string missing_products = "";
                for (int i = 0; i < amerch.Length; i++) {
                    if (hlinedata_pos.Contains(amerch[i].id)) {
                        string[] linedata2 = (string[])hlinedata_pos[amerch[i].id];
                        Merch newM = null;
                        // When the app's _Include_FuelTye_Detail flag starts with Y, column 4 and
                        // the discount are also passed to the constructor; DiscAmt is set again
                        // below, so both branches carry it.
                        if (Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + @"_Include_FuelTye_Detail", "Y"))
                            newM = new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl, linedata2[4], amerch[i].DiscAmt);
                        else
                            newM = new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl);
                        newM.DiscAmt = amerch[i].DiscAmt;
                        // mapProductCode gathers one Merch per original POS id across calls. A
                        // repeat id merges into the stored entry, and a new id stores a separate
                        // instance so the returned newM is never changed by later merges.
                        if (mapProductCode != null) {
                            if (mapProductCode.Contains(amerch[i].id)) {
                                Merch m0 = (Merch)mapProductCode[amerch[i].id];
                                Merge_Merch(ref m0, newM);
                            }
                            else {
                                Merch mapM = Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + @"_Include_FuelTye_Detail", "Y") ? new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl, linedata2[4], amerch[i].DiscAmt) : new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl);
                                mapM.DiscAmt = amerch[i].DiscAmt;
                                mapProductCode.Add(amerch[i].id, mapM);
                            }
                        }
                        // Reverse map from fleet code to POS id; when several POS ids share a
                        // fleet code, the last item processed wins.
                        if (revMapProductCode != null)
                            revMapProductCode[linedata2[3].ToString()] = amerch[i].id;
                        lamerch.Add(newM);
                    }
                    else {
                        // Missing ids are joined with a trailing space, for example "12 34 ", and
                        // appended to the caller's string with one more space.
                        missing_products = missing_products + amerch[i].id + " ";
                    }
                }

                if (missing_products != "") {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, @"Products not defined fleet_product_mapping.db : " + missing_products);
                    merch_missing_products = merch_missing_products + missing_products + " ";
                    return null;
                }
                return lamerch.ToArray();
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Merch Product Token Mapping: Response :  ");
                return null;
            }
        }

        /// <summary>
        /// Same as the four-argument mapping, but also honours the row's active flag in column 9
        /// through the ref string active.
        /// </summary>
        public Merch[] do_product_token_mapping(Merch[] amerch, ref string merch_missing_products, Collection.HashtableIgnoreCase revMapProductCode, Collection.HashtableIgnoreCase mapProductCode, ref string active) {
            try {
                if (amerch == null) return amerch;
                List<Merch> lamerch = new List<Merch>();
                Dictionary<string, int> dMerchPos = new Dictionary<string, int>();
                string missing_products = "";
                for (int i = 0; i < amerch.Length; i++) {
                    if (hlinedata_pos.Contains(amerch[i].id)) {
                        string[] linedata2 = (string[])hlinedata_pos[amerch[i].id];
                        Merch newM = null;
                        if (Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + @"_Include_FuelTye_Detail", "Y"))
                            newM = new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl, linedata2[4], amerch[i].DiscAmt);
                        else
                            newM = new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl);
                        newM.DiscAmt = amerch[i].DiscAmt;
                        if (mapProductCode != null) {
                            if (mapProductCode.Contains(amerch[i].id)) {
                                Merch m0 = (Merch)mapProductCode[amerch[i].id];
                                Merge_Merch(ref m0, newM);
                            }
                            else {
                                Merch mapM = Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + @"_Include_FuelTye_Detail", "Y") ? new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl, linedata2[4], amerch[i].DiscAmt) : new Merch(linedata2[3], amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl);
                                mapM.DiscAmt = amerch[i].DiscAmt;
                                mapProductCode.Add(amerch[i].id, mapM);
                            }
                        }
                        if (revMapProductCode != null)
                            revMapProductCode[linedata2[3].ToString()] = amerch[i].id;
                        // A row counts as inactive only if it has more than 9 columns and column 9
                        // is N in any case; shorter rows are never marked inactive.
                        if (linedata2.Length > 9) {
                            if (linedata2[9].ToUpper() == "N") {
                                active = "N";
                            }
                        }
                        // active is only ever set to N and never reset here, so once the caller
                        // passes N or any row is inactive, that item and every later item is
                        // listed as missing and the call returns null.
                        if (active == "N") { missing_products = missing_products + amerch[i].id + " "; }
                        else
                            lamerch.Add(newM);
                    }
                    else {
                        missing_products = missing_products + amerch[i].id + " ";
                    }
                }

                if (missing_products != "") {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, @"Products not defined fleet_product_mapping.db : " + missing_products);
                    merch_missing_products = merch_missing_products + missing_products + " ";
                    return null;
                }
                return lamerch.ToArray();
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Merch Product Token Mapping: Response :  ");
                return null;
            }
        }


        /// <summary>
        /// Folds m2 into m1 in place and returns true only when both are non-null and have the same
        /// id. When the Mulser_DoNotMergeItemsWithDifferentAmount flag starts with Y, items whose
        /// amt strings differ are left unmerged and false is returned.
        /// </summary>
        public bool Merge_Merch(ref Merch m1, Merch m2) {
            bool bret = false;
            if (m1 != null && m2 != null) {
                bool dontMergeIfSameId = Collection.RTSIniManagement.SelvaraFlagStartsWith("Mulser_DoNotMergeItemsWithDifferentAmount", "Y");
                // The amounts are compared as raw strings, so "5" and "5.00" count as different.
                if (m1.amt != m2.amt & dontMergeIfSameId) return bret;
                try {
                    if (m1.id == m2.id) {
                        // Each field is converted with BaseRout.atou, with 0.0 passed as the
                        // default, and summed.
                        double amt = BaseRout.atou(m1.amt, 0.0) + BaseRout.atou(m2.amt, 0.0);
                        double qty = BaseRout.atou(m1.qty, 0.0) + BaseRout.atou(m2.qty, 0.0);
                        double DiscAmt = BaseRout.atou(m1.DiscAmt, 0.0) + BaseRout.atou(m2.DiscAmt, 0.0);
                        double GSTAmt = BaseRout.atou(m1.GSTAmt, 0.0) + BaseRout.atou(m2.GSTAmt, 0.0);
                        double PSTAmt = BaseRout.atou(m1.PSTAmt, 0.0) + BaseRout.atou(m2.PSTAmt, 0.0);
                        double HSTAmt = BaseRout.atou(m1.HSTAmt, 0.0) + BaseRout.atou(m2.HSTAmt, 0.0);

                        // The summed amount is brought onto m1's tax basis. For example, m1 with
                        // TaxIncl Y and amt 10.00 plus m2 with TaxIncl N, amt 5.00 and GST 0.25
                        // gives 15.25. With the flags reversed, m2's taxes are subtracted instead,
                        // and any m1 value other than Y takes that branch.
                        if (m1.TaxIncl != null && m2.TaxIncl != null) {
                            if (m1.TaxIncl.ToUpper() == "Y") {
                                if (m2.TaxIncl.ToUpper() == "N") {
                                    amt += BaseRout.atou(m2.GSTAmt, 0.0) + BaseRout.atou(m2.HSTAmt, 0.0) + BaseRout.atou(m2.PSTAmt, 0.0);
                                }
                            }
                            else {
                                if (m2.TaxIncl.ToUpper() == "Y") {
                                    amt -= BaseRout.atou(m2.GSTAmt, 0.0) + BaseRout.atou(m2.HSTAmt, 0.0) + BaseRout.atou(m2.PSTAmt, 0.0);
                                }
                            }
                        }

                        // Amount, quantity and discount are always rewritten with two decimals.
                        m1.amt = amt.ToString("F2");
                        m1.qty = qty.ToString("F2");
                        m1.DiscAmt = DiscAmt.ToString("F2");
                        // Tax fields are written only when their sum is non-zero; a zero total
                        // leaves m1's existing field untouched.
                        if (GSTAmt != 0.0d)
                            m1.GSTAmt = GSTAmt.ToString("F2");
                        if (PSTAmt != 0.0d)
                            m1.PSTAmt = PSTAmt.ToString("F2");
                        if (HSTAmt != 0.0d)
                            m1.HSTAmt = HSTAmt.ToString("F2");
                        bret = true;
                    }
                }
                catch {
                }
            }
            return bret;
        }


        /// <summary>
        /// Groups mapped items by fleet code (column 3) into one Merch per code that keeps the
        /// first item's POS id and passes the fleet code as the last constructor argument. Amounts
        /// and GST are made positive and summed. Items from inactive rows are skipped, and unknown
        /// ids go to MissingProd.
        /// </summary>
        public Merch[] do_product_token_mapping_sum_For_TCH(Merch[] amerch, ref string MissingProd) {
            try {
                // The early return fires only when both amerch and linedata are null. A null
                // amerch with a loaded table fails in the loop, and the outer catch returns
                // amerch, which is null.
                if (amerch == null && linedata == null) return amerch;
                List<Merch> lamerch = new List<Merch>();
                Dictionary<string, int> dMerchPos = new Dictionary<string, int>();
                bool active = false;
                // dMerchPos maps a fleet code to its entry's index in lamerch, so later items with
                // the same code add to that entry.
                for (int i = 0; i < amerch.Length; i++) {
                    #region TCH Product Mapping Sum
                    // active is reset for each item; a row shorter than 10 columns or with a
                    // column 9 other than N counts as active.
                    active = false;
                    if (hlinedata_pos.Contains(amerch[i].id)) {
                        string[] linedata2 = (string[])hlinedata_pos[amerch[i].id];
                        if (!(9 < linedata2.Length)) active = true;
                        else if (9 < linedata2.Length && linedata2[9].ToString().ToUpper() != "N") { active = true; }
                        try {
                            int posit = -1;
                            if (dMerchPos.TryGetValue(linedata2[3], out posit)) {
                                if (active) {
                                    int qty = BaseRout.atoi(lamerch[posit].qty, 1) + 1;
                                    // Leading minus signs are stripped in the caller's own Merch
                                    // objects, so the input array is changed as well.
                                    if (amerch[i].amt.StartsWith("-")) amerch[i].amt = amerch[i].amt.Substring(1);
                                    if (amerch[i].GSTAmt.StartsWith("-")) amerch[i].GSTAmt = amerch[i].GSTAmt.Substring(1);
                                    // Totals are formatted with "0.##", so 3.50 + 4.50 is stored
                                    // as "8". The grouped entry's qty stays that of the first
                                    // item.
                                    lamerch[posit].amt = (BaseRout.atou(lamerch[posit].amt, 0.0) + BaseRout.atou(amerch[i].amt, 0.0)).ToString("0.##");
                                    lamerch[posit].GSTAmt = (BaseRout.atou(lamerch[posit].GSTAmt, 0.0) + BaseRout.atou(amerch[i].GSTAmt, 0.0)).ToString("0.##");
                                }
                            }
                            else {
                                // Amt, GST and qty are made positive before the entry is created.
                                // For example, an amt of "-5.00" becomes "5.00".
                                if (amerch[i].amt.StartsWith("-")) amerch[i].amt = amerch[i].amt.Substring(1);
                                if (amerch[i].GSTAmt.StartsWith("-")) amerch[i].GSTAmt = amerch[i].GSTAmt.Substring(1);
                                if (amerch[i].qty.StartsWith("-")) amerch[i].qty = amerch[i].qty.Substring(1);
                                // An entry is started only for a positive amount. A zero-amount
                                // first item leaves its code unregistered, so a later item with
                                // that code can start the group.
                                if (BaseRout.atou(amerch[i].amt, 0.0) > 0.0) {
                                    if (active) {
                                        Merch newM = new Merch(amerch[i].id, amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, amerch[i].TaxIncl, linedata2[3]);
                                        lamerch.Add(newM);
                                        dMerchPos[linedata2[3]] = lamerch.Count - 1;
                                    }
                                }
                            }
                        }
                        catch (Exception e31) {
                            // A failing item, such as a row with too few columns, is logged and
                            // skipped while the loop goes on.
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, "product mapping error = " + e31);
                        }
                    }
                    else
                        MissingProd = MissingProd + amerch[i].id + " ";
                    #endregion
                }

                // MissingProd is tested after the loop, so a non-empty string passed in by the
                // caller also yields null.
                if (MissingProd != "") {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, "Products not defined fleet_product_mapping.db : " + MissingProd);
                    return null;
                }

                return lamerch.ToArray();
            }
            catch {
                BaseRout.LogException("Sum product token mapping.");
                // An outer failure returns the input array, which may already have had minus signs
                // stripped, rather than null.
                return amerch;
            }
        }

        /// <summary>
        /// Grouping by fleet code like the TCH variant, but only the amount is summed and the new
        /// entry carries no GST or TaxIncl.
        /// </summary>
        public Merch[] do_product_token_mapping_sum(Merch[] amerch, ref string MissingProd) {
            try {
                if (amerch == null && linedata == null) return amerch;
                List<Merch> lamerch = new List<Merch>();
                Dictionary<string, int> dMerchPos = new Dictionary<string, int>();
                bool active = false;
                for (int i = 0; i < amerch.Length; i++) {
                    if (hlinedata_pos.Contains(amerch[i].id)) {
                        active = false;
                        string[] linedata2 = (string[])hlinedata_pos[amerch[i].id];
                        try {
                            int posit = -1;
                            if (!(9 < linedata2.Length)) active = true;
                            else if (9 < linedata2.Length && linedata2[9].ToString().ToUpper() != "N") { active = true; }
                            // When adding to an existing group, the amount keeps its sign: a first
                            // item of 5 and a second of -2 give "3".
                            if (dMerchPos.TryGetValue(linedata2[3], out posit)) {
                                if (active) {
                                    lamerch[posit].amt = (BaseRout.atou(lamerch[posit].amt, 0.0) + BaseRout.atou(amerch[i].amt, 0.0)).ToString("0.##");
                                }
                            }
                            else {
                                // Only the item that starts a group has its minus sign removed;
                                // its qty is left as it is.
                                if (amerch[i].amt.StartsWith("-")) amerch[i].amt = amerch[i].amt.Substring(1);
                                if (BaseRout.atou(amerch[i].amt, 0.0) > 0.0) {
                                    if (active) {
                                        // The entry is built with null GST and null TaxIncl and
                                        // the fleet code as the last argument.
                                        Merch newM = new Merch(amerch[i].id, amerch[i].qty, amerch[i].amt, null, null, linedata2[3]);
                                        lamerch.Add(newM);
                                        dMerchPos[linedata2[3]] = lamerch.Count - 1;
                                    }
                                }
                            }
                        }
                        catch (Exception e31) {
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, "product mapping error = " + e31);
                        }
                    }
                    else
                        MissingProd = MissingProd + amerch[i].id + " ";
                }
                if (MissingProd != "") {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, "Products not defined fleet_product_mapping.db : " + MissingProd);
                    return null;
                }

                return lamerch.ToArray();
            }
            catch {
                BaseRout.LogException("Sum product token mapping.");
                return amerch;
            }
        }

        /// <summary>
        /// Like the plain sum variant, but GST is also carried into the new entry and summed into
        /// existing groups.
        /// </summary>
        public Merch[] do_product_token_mapping_sum_for_tchk(Merch[] amerch, ref string MissingProd) {
            try {
                if (amerch == null && linedata == null) return amerch;
                List<Merch> lamerch = new List<Merch>();
                Dictionary<string, int> dMerchPos = new Dictionary<string, int>();
                bool active = false;
                for (int i = 0; i < amerch.Length; i++) {
                    if (hlinedata_pos.Contains(amerch[i].id)) {
                        active = false;
                        string[] linedata2 = (string[])hlinedata_pos[amerch[i].id];
                        try {
                            int posit = -1;
                            if (!(9 < linedata2.Length)) active = true;
                            else if (9 < linedata2.Length && linedata2[9].ToString().ToUpper() != "N") { active = true; }
                            if (dMerchPos.TryGetValue(linedata2[3], out posit)) {
                                if (active) {
                                    // Both amt and GST are added with their signs as given, and
                                    // each total is formatted with "0.##".
                                    lamerch[posit].amt = (BaseRout.atou(lamerch[posit].amt, 0.0) + BaseRout.atou(amerch[i].amt, 0.0)).ToString("0.##");
                                    lamerch[posit].GSTAmt = (BaseRout.atou(lamerch[posit].GSTAmt, 0.0) + BaseRout.atou(amerch[i].GSTAmt, 0.0)).ToString("0.##");
                                }
                            }
                            else {
                                // As in the plain sum, only the amount of the group's first item
                                // is made positive; its GST keeps its sign.
                                if (amerch[i].amt.StartsWith("-")) amerch[i].amt = amerch[i].amt.Substring(1);
                                if (BaseRout.atou(amerch[i].amt, 0.0) > 0.0) {
                                    if (active) {
                                        Merch newM = new Merch(amerch[i].id, amerch[i].qty, amerch[i].amt, amerch[i].GSTAmt, null, linedata2[3]);
                                        lamerch.Add(newM);
                                        dMerchPos[linedata2[3]] = lamerch.Count - 1;
                                    }
                                }
                            }
                        }
                        catch (Exception e31) {
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, "product mapping error = " + e31);
                        }
                    }
                    else
                        MissingProd = MissingProd + amerch[i].id + " ";
                }
                if (MissingProd != "") {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, "Products not defined fleet_product_mapping.db : " + MissingProd);
                    return null;
                }

                return lamerch.ToArray();
            }
            catch {
                BaseRout.LogException("Sum product token mapping.");
                return amerch;
            }
        }

        /// <summary>
        /// Takes a fleet code and returns the part of column 5 before the first '/', so "12/34"
        /// gives "12"; an unknown code is returned unchanged. Nothing here catches exceptions, so a
        /// row shorter than 6 columns throws.
        /// </summary>
        public string convert_fleet_to_ftype_product_code(string FleetProdCode) {
            if (hlinedata_fleet.Contains(FleetProdCode)) {
                string[] linedata2 = (string[])hlinedata_fleet[FleetProdCode];
                return linedata2[5].Split('/')[0];
            }
            else
                return FleetProdCode;
            }


        /// <summary>
        /// Returns column 7 for a fleet code and null for an unknown code. An exception, such as a
        /// row shorter than 8 columns, is logged and gives an empty string instead, so callers can
        /// tell the two cases apart.
        /// </summary>
        public string getTableACode(string merch_id) {
            try {
                if (hlinedata_fleet.Contains(merch_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[merch_id];
                    return linedata2[7].ToString();
                }
                else
                    return null;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Table A Product Token Mapping: Response:  ");
                return "";
            }
        }

        /// <summary>
        /// Column 6 converted with BaseRout.atoi and default 0. An unknown code or an exception
        /// gives -1.
        /// </summary>
        public int do_ProductGroup_search(string ftype_id) {
            try {
                if (hlinedata_fleet.Contains(ftype_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[ftype_id];
                    return BaseRout.atoi(linedata2[6], 0);
                }
                else
                    return -1;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Product Group Search Token Mapping: Response:  ");
                return -1;
            }
        }

        /// <summary>
        /// Column 10 is read only when the row has more than 10 columns; an unknown code, a short
        /// row or an exception gives 0.0. Ftype mapping reads the same column as a '|' list when
        /// Simple_FleetMultiMapping is on.
        /// </summary>
        public double do_ConversionRatio_search(string ftype_id) {
            double d = 0.0;
            try {
                if (hlinedata_fleet.Contains(ftype_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[ftype_id];
                    if (linedata2.Length > 10) {
                        return BaseRout.atou(linedata2[10], 0.0);
                    }
                }
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Product ConversionRatio Search Token Mapping: Response:  ");
            }
            return d;
        }

        /// <summary>
        /// Returns -1 only when the row exists and its column 9 is N in any case; unknown codes,
        /// active rows and exceptions all give 0.
        /// </summary>
        public int do_Active_search(string ftype_id) {
            try {
                if (hlinedata_fleet.Contains(ftype_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[ftype_id];
                    if (linedata2.Length > 9) {
                        if (linedata2[9].ToUpper() == "N") return -1;
                    }
                }
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Active Search  Mapping: Response:  ");
            }
            return 0;
        }

        /// <summary>
        /// String form of the product group: column 6 passed through BaseRout.DefaultValue, with an
        /// empty string for unknown codes or errors.
        /// </summary>
        public string do_ProductGroup_search2(string ftype_id) {
            try {
                if (hlinedata_fleet.Contains(ftype_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[ftype_id];
                    return BaseRout.DefaultValue(linedata2[6]);
                }
                else
                    return string.Empty;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Product Group Search Token Mapping: Response:  ");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns column 3, the column the fleet table is keyed by, passed through
        /// BaseRout.DefaultValue.
        /// </summary>
        public string do_FleetProductCode_search(string ftype_id) {
            try {
                if (hlinedata_fleet.Contains(ftype_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[ftype_id];
                    return BaseRout.DefaultValue(linedata2[3]);
                }
                else
                    return string.Empty;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Fleet Product Code Search Token Mapping: Response:  ");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns column 4 for a fleet code, which is the value the FuelTye_Detail constructors
        /// receive, or an empty string.
        /// </summary>
        public string do_FleetProductCodeDescription_search(string ftype_id) {
            try {
                if (hlinedata_fleet.Contains(ftype_id)) {
                    string[] linedata2 = (string[])hlinedata_fleet[ftype_id];
                    return BaseRout.DefaultValue(linedata2[4]);
                }
                else
                    return string.Empty;
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Product Description Search Token Mapping: Response:  ");
                return string.Empty;
            }
        }

        /// <summary>
        /// Rows keyed by POS code, each stored both as written and left-padded with zeros to 4
        /// characters, so "7" and "0007" find the same row.
        /// </summary>
        private Collection.HashtableIgnoreCaseClass<string[]> hlinedata_pos = new Collection.HashtableIgnoreCaseClass<string[]>();
        /// <summary>
        /// Rows keyed by fleet code from column 3, filled only for range rows and for single-code
        /// rows other than 9999.
        /// </summary>
        private Collection.HashtableIgnoreCaseClass<string[]> hlinedata_fleet = new Collection.HashtableIgnoreCaseClass<string[]>();
        /// <summary>
        /// App name set by the reload method; rows are kept only if their column 1, upper-cased,
        /// equals it, and it prefixes the app-specific flag names.
        /// </summary>
        private string APPNAME = "";
        /// <summary>
        /// Clears both tables and rebuilds them from fleet_product_mapping.db. It must run before
        /// any mapping, and running it again replaces all earlier data. If the file is missing, the
        /// tables stay empty, so every lookup misses.
        /// </summary>
        public void reload_fleed_product_mapping(string tApp) {
            APPNAME = tApp;
            hlinedata_pos.Clear();
            hlinedata_fleet.Clear();
            if (BaseRout.FileExists(@"fleet_product_mapping.db")) {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, @"fleet_product_mapping.db file exists.  Map product code to token.");
                // Splitting on both CR and LF with empty entries removed drops blank lines, so the
                // break below only fires on lines made of spaces or tabs.
                linedata = BaseRout.FileToText(@"fleet_product_mapping.db").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                bool contains_prod_grp = Enum.IsDefined(typeof(ComData_Product_Mapping), "ConversionRatio");
                for (int i = 1, k = linedata.Length; i < k; i++) {
                    if (linedata[i].Trim() == "") { break; }//break at first empty row.

                    string[] linedata2 = linedata[i].Split(',');
                    // Column 1 is upper-cased but APPNAME is not, so a tApp with lower-case
                    // letters matches no row.
                    if (linedata2[1].ToUpper() == APPNAME) {
                        // Column 2 holding a dash is read as an inclusive POS code range, such as
                        // "100-102".
                        if (linedata2[2].Contains(@"-")) {
                            string[] val0 = linedata2[2].Replace(" ", "").Split('-');
                            if (val0.Length > 1) {
                                // A range row is entered in the fleet table once, under its column
                                // 3 code.
                                hlinedata_fleet[linedata2[3]] = linedata2;
                                int i2 = BaseRout.atoi(val0[0], 0);
                                // Every integer in the range is registered both plain and padded:
                                // "100-102" adds 100, 0100, 101, 0101, 102 and 0102. If the start
                                // is above the end, nothing is added.
                                for (int i3 = BaseRout.atoi(val0[1], 0), j3 = i2; j3 <= i3; j3++) {
                                    string s = j3.ToString();
                                    hlinedata_pos[s] = linedata2;
                                    hlinedata_pos[s.PadLeft(4, '0')] = linedata2;
                                }
                            }
                        }
                        else {
                            // A single-code row is entered as written and padded, and a later row
                            // with the same code overwrites an earlier one.
                            hlinedata_pos[linedata2[2]] = linedata2;
                            // A POS code of 9999 is kept out of the fleet table, so reverse
                            // lookups never return it.
                            if (linedata2[2] != "9999") hlinedata_fleet[linedata2[3]] = linedata2;
                            hlinedata_pos[linedata2[2].PadLeft(4, '0')] = linedata2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload for Ftype arrays that passes no reverse or forward map.
        /// </summary>
        public Ftype[] do_product_token_mapping(Ftype[] aFtype, ref string merch_missing_products) {
            return do_product_token_mapping(aFtype, ref merch_missing_products, null);
        }

        public Ftype[] do_product_token_mapping(Ftype[] aFtype, ref string merch_missing_products, Collection.HashtableIgnoreCase revMapProductCode) {
            return do_product_token_mapping(aFtype, ref merch_missing_products, revMapProductCode, null);
        }

        /// <summary>
        /// Maps each Ftype by its POS id to a fleet-coded Ftype. As with Merch, any unknown id
        /// gives a null result after logging and appending the ids to merch_missing_products.
        /// </summary>
        public Ftype[] do_product_token_mapping(Ftype[] aFtype, ref string merch_missing_products, Collection.HashtableIgnoreCase revMapProductCode, Collection.HashtableIgnoreCase mapProductCode) {
            try {
                if (aFtype == null) return aFtype;
                List<Ftype> laFtype = new List<Ftype>();
                string missing_products = "";
                for (int i = 0; i < aFtype.Length; i++) {
                    Ftype newF = null;
                    if (hlinedata_pos.Contains(aFtype[i].id)) {
                        string[] linedata2 = (string[])hlinedata_pos[aFtype[i].id];
                        // The constructor is chosen by flag: FuelTye_Detail takes precedence and
                        // adds column 4 and serv. CDN_Tax passes TaxIncl with an empty price.
                        // Otherwise only qty, amt and GST are kept.
                        if (Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + "_Include_FuelTye_Detail", "Y"))
                            newF = new Ftype(linedata2[3], aFtype[i].qty, aFtype[i].price, aFtype[i].amt, aFtype[i].GSTAmt, string.Empty, linedata2[4], aFtype[i].serv);
                        else if (Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + @"_Include_CDN_Tax", "Y"))
                            newF = new Ftype(linedata2[3], aFtype[i].qty, "", aFtype[i].amt, aFtype[i].GSTAmt, aFtype[i].TaxIncl);
                        else newF = new Ftype(linedata2[3], aFtype[i].qty, aFtype[i].amt, aFtype[i].GSTAmt);
                        
                        // Discount fields are copied onto the main entry only; extra entries from
                        // multi-mapping do not get them.
                        newF.DiscAmt = aFtype[i].DiscAmt;
                        newF.DiscInd = aFtype[i].DiscInd;
                        newF.DiscAmt2 = aFtype[i].DiscAmt2;
                        laFtype.Add(newF);
                        if (revMapProductCode != null)
                            revMapProductCode[linedata2[3].ToString()] = aFtype[i].id;
                        // Unlike the Merch version, this forward map stores the fleet code string
                        // per POS id, and a repeated id simply overwrites it.
                        if (mapProductCode != null)
                            mapProductCode[aFtype[i].id] = linedata2[3].ToString();



                        // With Simple_FleetMultiMapping on, column 10 lists further fleet codes
                        // separated by '|'. Each non-blank, trimmed code adds another Ftype with
                        // the same qty, amt and GST right after the main one, so "A|B|" adds two
                        // entries.
                        if (Collection.RTSIniManagement.SelvaraFlagStartsWith("Simple_FleetMultiMapping", "Y")) {
                            bool useTX = Collection.RTSIniManagement.SelvaraFlagStartsWith(APPNAME + @"_Include_CDN_Tax", "Y");
                            if (linedata2.Length > 10) {
                                string tMulti = linedata2[10];
                                string[] tMulti2 = tMulti.Split('|');
                                foreach (string tOne in tMulti2) {
                                    if (tOne.Trim() == string.Empty) { continue; }
                                    Ftype newF2 = null;
                                    if (useTX) newF2 = new Ftype(tOne.Trim(), aFtype[i].qty, "", aFtype[i].amt, aFtype[i].GSTAmt, aFtype[i].TaxIncl);
                                    else newF2 = new Ftype(tOne.Trim(), aFtype[i].qty, aFtype[i].amt, aFtype[i].GSTAmt);
                                    laFtype.Add(newF2);
                                }

                            }


                        }



                    }
                    else {
                        missing_products = missing_products + aFtype[i].id + " ";
                    }
                }

                // Missing ids are checked only after all items are processed, so one unknown id
                // discards every mapped entry.
                if (missing_products != "") {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, @"Products not defined fleet_product_mapping.db : " + missing_products);
                    merch_missing_products = merch_missing_products + missing_products + " ";
                    return null;
                }
                return laFtype.ToArray();
            }
            catch (Exception e) {
                BaseRout.LogException(e, "Error : In Ftype Product Token Mapping: Response:  ");
                return null;
            }
        }

        /// <summary>
        /// Prepares an error reply: action code 2 becomes 8, and when products are missing the
        /// receipt display reads "INVALID PROD" followed by them, with trailing commas removed.
        /// </summary>
        public void setRecieptDisplayForMESGERR(Collection.HashtableFIPay req_hash, string missing_products) {
            if (req_hash.GetInt(FIPAY_ENUM.IxActionCode) == 2)
                req_hash[FIPAY_ENUM.IxActionCode] = 8;
            if (missing_products != "") {

                missing_products.Replace(',', ' ');
                req_hash[FIPAY_ENUM.IxReceiptDisplay] = "INVALID PROD " + missing_products.TrimEnd(',');
            }
        }
    }
    /// <summary>
    /// Rewrites POS product codes per store in both directions, using pairs loaded from
    /// fleet_product_override_by_store.db.
    /// </summary>
    public class Fleet_Product_Override_By_Store {
        public string[] linedata;
        private string APPNAME = "";
        private bool hasFleetProductOverrideByStoreTbl = false;
        /// <summary>
        /// Key is the store number padded to 5 digits followed by the original code padded to 4;
        /// the value is the padded destination code.
        /// </summary>
        private Collection.HashtableIgnoreCaseClass<string> hOrigToDestCode = new Collection.HashtableIgnoreCaseClass<string>();
        /// <summary>
        /// Mirror of hOrigToDestCode: store plus destination code leads to the padded original
        /// code.
        /// </summary>
        private Collection.HashtableIgnoreCaseClass<string> hDestToOrigCode = new Collection.HashtableIgnoreCaseClass<string>();
        /// <summary>
        /// Clears both maps and the table flag before reloading, so a missing file or no rows for
        /// this app turns every override into a no-op.
        /// </summary>
        public void reload_fleed_product_override(string tApp) {
            APPNAME = tApp;
            hOrigToDestCode.Clear();
            hDestToOrigCode.Clear();
            hasFleetProductOverrideByStoreTbl = false;
            if (BaseRout.FileExists(@"fleet_product_override_by_store.db")) {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, APPNAME, @"fleet_product_override_by_store.db file exists.  Override OLA product codes.");
                linedata = BaseRout.FileToText(@"fleet_product_override_by_store.db").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                
                // The first line is skipped, and reading stops at the first line made only of
                // blanks.
                for (int i = 1, k = linedata.Length; i < k; i++) {
                    if (linedata[i].Trim() == "") { break; }//break at first empty row.

                    string[] linedata2 = linedata[i].Split(',');
                    // Here the app name is in column 0, and columns 1, 2 and 3 are original code,
                    // destination code and store. Column 0 is upper-cased before it is compared
                    // with the app name as given.
                    if (linedata2[0].ToUpper() == APPNAME) {
                        // For example, store "12", original "5" and destination "77" store
                        // "000120005" → "0077" here and "000120077" → "0005" in the reverse map.
                        hOrigToDestCode[linedata2[3].PadLeft(5, '0') + linedata2[1].PadLeft(4, '0')] = linedata2[2].PadLeft(4, '0');
                        hDestToOrigCode[linedata2[3].PadLeft(5, '0') + linedata2[2].PadLeft(4, '0')] = linedata2[1].PadLeft(4, '0');
                        hasFleetProductOverrideByStoreTbl = true;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the store's destination code for origCode, or origCode unchanged (unpadded) when
        /// no table is loaded or no pair matches.
        /// </summary>
        public string getDestPOSCode_FleetProductOverrideByStore(string origCode, string StoreNo) {
            // Only the last 5 characters of a longer store number are used, so "1234567" becomes
            // "34567", to fit the 5-digit key.
            StoreNo = StoreNo.Length > 5 ? StoreNo.Substring(StoreNo.Length - 5, 5) : StoreNo;
            string retv = origCode;
            if (hasFleetProductOverrideByStoreTbl) {
                string k = StoreNo.PadLeft(5, '0') + origCode.PadLeft(4, '0');
                if (hOrigToDestCode.ContainsKey(k))
                    retv = hOrigToDestCode[k];
            }

            return retv;
        }
        /// <summary>
        /// Reverse of the destination lookup: finds the original code for DestCode at this store,
        /// or returns DestCode unchanged.
        /// </summary>
        public string getOrigPOSCode_FleetProductOverrideByStore(string DestCode, string StoreNo) {
            StoreNo = StoreNo.Length > 5 ? StoreNo.Substring(StoreNo.Length - 5, 5) : StoreNo;
            string retv = DestCode;
            if (hasFleetProductOverrideByStoreTbl) {
                string k = StoreNo.PadLeft(5, '0') + DestCode.PadLeft(4, '0');
                if (hDestToOrigCode.ContainsKey(k))
                    retv = hDestToOrigCode[k];
            }

            return retv;
        }
        /// <summary>
        /// Parses the fleet XML held in IxSpare14, rewrites the id of every Ftype and Merch in its
        /// sale and restrict items, and writes the XML back. origToDest true maps original codes to
        /// destination codes, and false maps them back.
        /// </summary>
        public void overridePOSCode(Collection.HashtableFIPay req_hash, bool origToDest) {
            if (!hasFleetProductOverrideByStoreTbl) return;
            // Nothing is changed when no table is loaded or the XML field is empty.
            string xmldata = req_hash.GetString(FIPAY_ENUM.IxSpare14);
            string storeNo = req_hash.GetString(FIPAY_ENUM.IxStoreNumber);
            if (xmldata == "") return;
            Fleet_XMLCommand f_xmlcmd = new Fleet_XMLCommand();
            FleetInfo f_ifno = f_xmlcmd.XMLString_To_XMLObject(xmldata);
            string item_type_name = "";
            for (int i = 0; i < f_ifno.Items.Length; i++) {
                // Items are told apart by their runtime type name, and only FleetInfoSale and
                // FleetInfoRestrict are rewritten; other item types pass through unchanged.
                item_type_name = f_ifno.Items[i].GetType().ToString();
                if (item_type_name == "SELVARA.Console.FleetInfoSale") {
                    FleetInfoSale fs = (FleetInfoSale)f_ifno.Items[i];
                    if (fs == null) continue;
                    if (fs.Ftype != null) {
                        for (int j = 0; j < fs.Ftype.Length; j++) {
                            if (origToDest)
                                fs.Ftype[j].id = getDestPOSCode_FleetProductOverrideByStore(fs.Ftype[j].id, storeNo);
                            else
                                fs.Ftype[j].id = getOrigPOSCode_FleetProductOverrideByStore(fs.Ftype[j].id, storeNo);
                        }
                    }
                    if (fs.Merch != null) {
                        for (int j = 0; j < fs.Merch.Length; j++) {
                            if (origToDest)
                                fs.Merch[j].id = getDestPOSCode_FleetProductOverrideByStore(fs.Merch[j].id, storeNo);
                            else
                                fs.Merch[j].id = getOrigPOSCode_FleetProductOverrideByStore(fs.Merch[j].id, storeNo);
                        }

                    }
                }
                if (item_type_name == "SELVARA.Console.FleetInfoRestrict") {
                    FleetInfoRestrict fs = (FleetInfoRestrict)f_ifno.Items[i];
                    if (fs == null) continue;
                    if (fs.Ftype != null) {
                        for (int j = 0; j < fs.Ftype.Length; j++) {
                            if (origToDest)
                                fs.Ftype[j].id = getDestPOSCode_FleetProductOverrideByStore(fs.Ftype[j].id, storeNo);
                            else
                                fs.Ftype[j].id = getOrigPOSCode_FleetProductOverrideByStore(fs.Ftype[j].id, storeNo);
                        }
                    }
                    if (fs.Merch != null) {
                        for (int j = 0; j < fs.Merch.Length; j++) {
                            if (origToDest)
                                fs.Merch[j].id = getDestPOSCode_FleetProductOverrideByStore(fs.Merch[j].id, storeNo);
                            else
                                fs.Merch[j].id = getOrigPOSCode_FleetProductOverrideByStore(fs.Merch[j].id, storeNo);
                        }

                    }
                }
            }
            // The whole object is serialized back, so the field is rewritten even when no code
            // matched.
            req_hash[FIPAY_ENUM.IxSpare14] = f_xmlcmd.XMLObject_To_XMLString(f_ifno);

        }


    }
}
