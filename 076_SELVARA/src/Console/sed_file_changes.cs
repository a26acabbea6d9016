/*
 * Applies delta edits to configuration files in a base directory and to the file tables held in up
 * to four loaded EpsXmlConfig objects. fix_eps_files reads a .sed script and evaluates
 * #ifdef-style conditions against run_parms. It gathers the lines of each [script] or
 * [script_replace] section and calls itself on them for that target. It also handles removals,
 * find-and-replace, copies, and moves of table headers between the site and config XML.
 * revised_file merges change lines into a file's text by matching keys built by
 * build_key_using_key_index, with markers that add, skip, comment out, delete or change lines. The
 * static config fields must be loaded by callers beforehand, and actions are logged by appending
 * to the ref log strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Ionic.Zip;
using SELVARA.Collection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SELVARA.Console
{
    public class sed_file_changes
    {
        /// <summary>
        /// Loaded configurations whose TableData entries hold file contents by file name. Each is
        /// null when not loaded, and the edits below skip a null one.
        /// </summary>
        public static EpsXmlConfig site = null;
        public static EpsXmlConfig config = null;
        public static EpsXmlConfig pinconfig = null;
        public static EpsXmlConfig pinconfig2 = null;            

        /// <summary>
        /// SKIP is set only inside revised_file, when an add-if-missing line finds its key already
        /// present.
        /// </summary>
        private enum EditOperation { ADD_OR_REPLACE, ADD_ONLY_IF_MISSING, COMMENT_OUT, DELETE, CHANGE, SKIP }
        /// <summary>
        /// Builds the matching key for one line. By default it is the text before the first space,
        /// then before '=', then before '&gt;', lowercased and trimmed; "Port=9100 main" gives
        /// "port". Lines starting with "//", and ajbini.cfg lines containing " += ", use the whole
        /// lowercased line, so each such line is its own key. The per-file rules below override the
        /// default.
        /// </summary>
        public static string build_key_using_key_index(string filename, string in_record)
        {
            string split_record = in_record.Split(new char[] { ' ' })[0].Split(new char[] { '=' })[0].Split(new char[] { '>' })[0].ToLower().Trim();
            if (in_record.StartsWith("//") || (in_record.Contains(" += ") && filename == "ajbini.cfg"))
                split_record = in_record.ToLower();
            if (filename == "buildrel.bat")
            {
                // For buildrel.bat, the key is the text before the first '=', lowercased and
                // trimmed. "set X = 1" gives "set x".
                if (in_record.Contains("="))
                {
                    split_record = in_record.Split(new char[] { '=' })[0].ToLower();
                    return split_record.Trim();
                }
            }
            if (filename.EndsWith(".db"))
            {
                // For .db files with a comma, the key is the first comma field, lowercased but not
                // trimmed. This returns early, before the later per-file rules.
                if (in_record.Contains(","))
                {
                    split_record = in_record.Split(new char[] { ',' })[0].ToLower();
                    return split_record;
                }

            }
            if (filename == "timer.cfg")
            {
                // timer.cfg keys on its second whitespace-separated field, and proc.prc below keys
                // on its fifth. Shorter lines keep the default key.
                string[] temp_split_record = in_record.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (temp_split_record.Length < 2) { }
                else
                    split_record = temp_split_record[1].ToLower();
            }
            if (filename == "proc.prc")
            {
                string[] temp_split_record = in_record.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (temp_split_record.Length < 5) { }
                else
                    split_record = temp_split_record[4].ToLower();
            }
            if (filename == "standardcards.db")
                split_record = in_record.Replace(",", " ").Split(new char[] { ' ' })[0].ToLower();
            if (filename == "recserv.cfg")
            {
                // recserv.cfg lines longer than five characters key on the whole lowercased line.
                if (in_record.Length > 5)
                    split_record = in_record.ToLower();
            }
            return split_record;
        }

        /// <summary>
        /// Returns the new text of one file. curfile is its current content and changes_to holds
        /// the change lines. isxmlfile is true when the text comes from an EpsXmlConfig table.
        /// Entities are decoded first so keys match on real '&lt;' and '&gt;'. Splitting normalizes
        /// CRLF to LF and drops trailing empty lines.
        /// </summary>
        static string revised_file(string filename, string curfile, string changes_to, bool islinux, bool isxmlfile, bool is_full_replace, ref string this_richTextBox1_Text)
        {
            string output = "";
            try
            {
                if (curfile.Contains("&lt;"))
                    curfile = curfile.Replace("&lt;", "<").Replace("&gt;", ">");
                if (changes_to.Contains("&lt;"))
                    changes_to = changes_to.Replace("&lt;", "<").Replace("&gt;", ">");
                string[] curfile_split = curfile.Replace("\r\n", "\n").TrimEnd(new char[] { '\n' }).Split(new char[] { '\n' });
                string[] changes_to_split = changes_to.Replace("\r\n", "\n").TrimEnd(new char[] { '\n' }).Split(new char[] { '\n' });
                string post_text = "";
                filename = filename.ToLower();

                // A full replace ignores curfile and returns the change text with a leading line
                // break. For store.tbl and cfactory.cfg, XML-held text is re-encoded as entities
                // when it contains closing tags.
                if (is_full_replace)
                {
                    if (filename == "store.tbl" || filename == "cfactory.cfg")
                    {
                        if (isxmlfile)
                        {
                            if (changes_to.Contains("</"))
                                changes_to = changes_to.Replace("<", "&lt;").Replace(">", "&gt;");
                        }
                        else
                        {
                            if (changes_to.Contains("&lt;"))
                                changes_to = changes_to.Replace("&lt;", "<").Replace("&gt;", ">");
                        }
                    }

                    this_richTextBox1_Text += " Replacing content " + filename + "\n";

                    if (islinux && (filename.EndsWith(".bat") || filename.EndsWith(".sh")))
                        return ("\r\n" + changes_to).Replace("\r\n", "\n");
                    return "\r\n" + changes_to;
                }
                // These files are never merged line by line; the change text becomes their whole
                // content.
                if (filename == "standardcards.db")
                {
                    if (changes_to.Contains("TENDER_ROWID")) //Don't touch file
                        return changes_to;
                }
                if (filename == "terminal.db" || filename == "last_generated.xml" || filename == "last_generated_apar.xml"
                    || filename.StartsWith("emv_keys") || filename.StartsWith("tlv"))
                {
                    return changes_to;
                }
                // An empty text splits into one empty element. Nulling it keeps it from being
                // matched or written as a blank output line.
                if (curfile == "")
                    curfile_split[0] = null;
                if (changes_to == "")
                    changes_to_split[0] = null;
                for (int i = 0; i < changes_to_split.Length; i++)
                {
                    if (changes_to_split[i] == null) { continue; }
                    if (changes_to_split[i].Trim() == "") { continue; }

                    string this_key = build_key_using_key_index(filename, changes_to_split[i]);

                    EditOperation edit_operation = EditOperation.ADD_OR_REPLACE;

                    // When a line carries several markers, the last check wins, so !!!change
                    // outranks !!!delete, !!!comment and !!!add_if_missing. Cutting the key at the
                    // marker matters where the key is the whole line, such as "//" lines.
                    if (changes_to_split[i].Contains("!!!add_if_missing"))
                    {
                        edit_operation = EditOperation.ADD_ONLY_IF_MISSING;
                        this_key = this_key.Split(new string[] { "!!!add_if_missing" }, StringSplitOptions.None)[0];
                    }
                    if (changes_to_split[i].Contains("!!!comment"))
                    {
                        edit_operation = EditOperation.COMMENT_OUT;
                        this_key = this_key.Split(new string[] { "!!!comment" }, StringSplitOptions.None)[0];
                    }
                    if (changes_to_split[i].Contains("!!!delete"))
                    {
                        edit_operation = EditOperation.DELETE;
                        this_key = this_key.Split(new string[] { "!!!delete" }, StringSplitOptions.None)[0];
                    }
                    if (changes_to_split[i].Contains("!!!change"))
                    {
                        edit_operation = EditOperation.CHANGE;
                        this_key = this_key.Split(new string[] { "!!!change" }, StringSplitOptions.None)[0];
                    }

                    // Cleared only when an add-or-replace line matched an existing line, so the
                    // Adding message is not written.
                    bool is_add = true;	// until proven false

                    // Set true when the key was found; the "Didn't find"
                    // messages below are written when it stays false.
                    bool found_this_key = false;

                    // Every current line with the same key is visited, not just the first.
                    for (int j = 0; j < curfile_split.Length; j++)
                    {
                        if (curfile_split[j] == null) continue;
                        string record_key = build_key_using_key_index(filename, curfile_split[j]);
                        if (record_key == "")
                        {
                            continue;
                        }

                        if (record_key == this_key)
                        {
                            if (edit_operation == EditOperation.COMMENT_OUT)
                            {
                                this_richTextBox1_Text += filename + " Comment out: " + curfile_split[j] + "\n";
                                // Leading slashes are trimmed before "//" is added, so "///x"
                                // becomes "//x" and commenting a line twice leaves two slashes.
                                curfile_split[j] = "//" + curfile_split[j].TrimStart(new char[] { '/' });
                                found_this_key = true;
                            }
                            else if (edit_operation == EditOperation.CHANGE)
                            {
                                // The line is replaced with the change text before the marker.
                                // "Port=9200 !!!change" replaces "Port=9100" with "Port=9200 ",
                                // including the trailing space.
                                string test = changes_to_split[i].Split(new string[] { "!!!change" }, StringSplitOptions.None)[0];
                                this_richTextBox1_Text += filename + " Changing:    " + curfile_split[j] + "\n" + " ".PadLeft(filename.Length) + " With:        " + changes_to_split[i] + "\n";
                                curfile_split[j] = test;
                                found_this_key = true;
                            }
                            else if (edit_operation == EditOperation.ADD_ONLY_IF_MISSING)
                            {
                                // Switching to SKIP keeps the line from being appended after the
                                // loop.
                                edit_operation = EditOperation.SKIP;
                                this_richTextBox1_Text += filename + " Skipping entry - already exists: " + curfile_split[j] + " - Not adding " + changes_to_split[i] + "\n";
                            }
                            else if (edit_operation == EditOperation.DELETE)
                            {
                                this_richTextBox1_Text += filename + " Removing:    " + curfile_split[j] + "\n";
                                curfile_split[j] = null;
                                found_this_key = true;
                            }
                            else if (edit_operation == EditOperation.ADD_OR_REPLACE)
                            {
                                if (curfile_split[j] == changes_to_split[i])
                                {
                                    this_richTextBox1_Text += filename + " Maintaining: " + curfile_split[j] + "\n";
                                }
                                else
                                {
                                    this_richTextBox1_Text += filename + " Replacing:   " + curfile_split[j] + "\n" + " ".PadLeft(filename.Length) + " With:        " + changes_to_split[i] + "\n";

                                }
                                is_add = false;
                                curfile_split[j] = changes_to_split[i];
                                // Emptying the change line keeps it from being appended after the
                                // loop. A later current line with the same key is then compared
                                // with the empty text and replaced by an empty line.
                                changes_to_split[i] = string.Empty;
                            }
                            else this_richTextBox1_Text += filename + " SERIOUS INTERNAL ERROR: Unknown edit operation '" + edit_operation + "'\n";

                        }
                    }
                    // Lines still holding text here were not matched. The text before " --change--
                    // " or "!!!add_if_missing" is queued to be appended at the end of the file, so
                    // "Mode=2!!!add_if_missing" is appended as "Mode=2".
                    if (edit_operation == EditOperation.ADD_OR_REPLACE || edit_operation == EditOperation.ADD_ONLY_IF_MISSING)
                    {
                        if (changes_to_split[i].StartsWith("FipayPin_Bank_Modules") && changes_to_split[i].Contains("fdrapc"))
                            changes_to_split[i] = changes_to_split[i].Replace("fdrapc", "FDRAPC");

                        string postfix = changes_to_split[i].Split(new string[] { " --change-- " }, StringSplitOptions.None)[0];
                        postfix = postfix.Split(new string[] { "!!!add_if_missing" }, StringSplitOptions.None)[0];

                        if (!String.IsNullOrEmpty(postfix))
                            post_text += postfix + "\r\n";

                        if (is_add)
                        {
                            this_richTextBox1_Text += filename + " Adding:      " + changes_to_split[i] + "\n";
                        }
                    }
                    else
                        if (edit_operation == EditOperation.COMMENT_OUT && !found_this_key)
                    {
                        this_richTextBox1_Text += filename + " Didn't find: " + this_key + " - Comment-out command skipped\n";
                    }
                    else
                            if (edit_operation == EditOperation.CHANGE && !found_this_key)
                    {
                        this_richTextBox1_Text += filename + " Didn't find: " + this_key + " - Change command skipped\n";
                    }

                    else
                                if (edit_operation == EditOperation.DELETE && !found_this_key)
                    {
                        this_richTextBox1_Text += filename + " Didn't find: " + this_key + " - Delete command skipped\n";
                    }
                }

                // Rebuilds the file with CRLF after each line, dropping deleted (null) lines and,
                // for store.tbl, empty lines. New lines go after all existing ones.
                string text = "";
                for (int i = 0; i < curfile_split.Length; i++)
                {
                    if (curfile_split[i] != null)
                    {
                        if (filename == "store.tbl" && curfile_split[i] == "") continue;


                        text += curfile_split[i] + "\r\n";
                    }
                }
                output = text + post_text;
                // Replace removes every copy of this line, then one copy is appended, so it always
                // ends up last.
                if (filename == "ajbini.cfg")
                {
                    if (output.Contains(",ptahcs -name ptahue"))
                        output = output.Replace("FipayPin_Bank_Modules += \",ptahcs -name ptahue\"\r\n", "") +
                            "FipayPin_Bank_Modules += \",ptahcs -name ptahue\"\r\n"; //Make this a last entry
                }

            }
            catch (Exception ex)
            {
                // Failures are rethrown with the method label, and ex.ToString() keeps the inner
                // exception's text and stack.
                throw new Exception("revise_file: " + ex.ToString());
            }
            // Linux .bat and .sh files get LF-only line ends.
            if (islinux && (filename.ToLower().EndsWith(".bat") || filename.ToLower().EndsWith(".sh")))
                output = output.Replace("\r\n", "\n");
            // The result is re-encoded as entities for XML tables and decoded for files on disk.
            if (filename == "store.tbl" || filename == "cfactory.cfg")
            {
                if (isxmlfile)
                {
                    if (output.Contains("</"))
                        output = output.Replace("<", "&lt;").Replace(">", "&gt;");
                }
                else
                {
                    if (output.Contains("&lt;"))
                        output = output.Replace("&lt;", "<").Replace("&gt;", ">");
                }
            }

            return output;
        }

        /// <summary>
        /// Passes isfipaypin as false. The recursive calls from .sed processing use this overload,
        /// so the fipaypin rename applies only at the top level.
        /// </summary>
        public static void fix_eps_files(string basedir, string addin_dir, bool islinux, string fullname, string modfile, string cmdType, HashtableIgnoreCase run_parms, ref string this_richTextBox1_Text, ref string this_richTextBox_customer_delta_Text, bool skip_copy)
        {
            sed_file_changes.fix_eps_files(basedir, addin_dir, islinux, fullname, modfile, cmdType, run_parms, ref this_richTextBox1_Text, ref this_richTextBox_customer_delta_Text, skip_copy, false);
        }

        /// <summary>
        /// Takes one of three paths: moving or changing table headers between the two XML files,
        /// running a .sed script, or updating a single file. The single-file path merges the file
        /// into the loaded tables and onto disk, or copies it whole.
        /// </summary>
        public static void fix_eps_files(string basedir, string addin_dir, bool islinux, string fullname, string modfile, string cmdType, HashtableIgnoreCase run_parms, ref string this_richTextBox1_Text, ref string this_richTextBox_customer_delta_Text, bool skip_copy, bool isfipaypin)
        {
            if (cmdType == "[add_table_header]" || cmdType == "[change_table_header]")
            {
                bool move_table_header = false;
                if (cmdType == "[add_table_header]")
                    move_table_header = true;
                // Nothing happens when fullname names neither XML file.
                if (fullname.Contains("fipayeps_config.xml") || fullname.Contains("fipayeps_site.xml"))
                {
                    EpsXmlConfig from_config;
                    EpsXmlConfig to_config;
                    string to_config_name;
                    // The file named in fullname receives the headers and the other file is the
                    // source. to_config_name holds the source's name and is used only in the
                    // removal message.
                    if (fullname.Contains("fipayeps_config.xml"))
                    {
                        from_config = site;
                        to_config = config;
                        to_config_name = "fipayeps_site.xml";
                    }
                    else
                    {
                        from_config = config;
                        to_config = site;
                        to_config_name = "fipayeps_config.xml";
                    }
                    // The target file must already be loaded; otherwise this throws.
                    if (to_config == null)
                        throw new Exception("You cannot use [add_table_header] or [change_table_header] to move/modify a file section to '" + fullname + "' as '" + fullname + "' does not exist in the build!");

                    // The requested headers are read from modfile through StringKeysValuesXml and
                    // visited in sorted key order.
                    HashtableIgnoreCase h = new HashtableIgnoreCase();
                    h.StringKeysValuesXml = modfile;
                    foreach (string table_header in h.AllKeys_Sorted)
                    {
                        if (!to_config.TableHeader.Contains(table_header))
                        {
                            if (move_table_header)
                                this_richTextBox1_Text += ("Added table header " + table_header + " to " + fullname + "\n");
                            else
                                this_richTextBox1_Text += ("WARNING: [change_table_header] on non-existent table header - Added table header " + table_header + " to " + fullname + "\n");
                            to_config.TableHeader[table_header] = (h[table_header]);
                        }
                        else
                        {
                            if (to_config.TableHeader[table_header] != h[table_header])
                            {
                                if (move_table_header)
                                    this_richTextBox1_Text += ("WARNING: [add_table_header] on already existing table header - Changed table header for " + table_header + " from '" + to_config.TableHeader[table_header] + "' to '" + h[table_header] + "\n");
                                else
                                    this_richTextBox1_Text += ("Change table header for " + table_header + " from '" + to_config.TableHeader[table_header] + "' to '" + h[table_header] + "'\n");
                                to_config.TableHeader[table_header] = (h[table_header]);
                            }
                            else
                                if (move_table_header)
                                this_richTextBox1_Text += ("WARNING: [add_table_header] on already existing table header that was was already set to '" + to_config.TableHeader[table_header] + "'\n");
                            else
                                this_richTextBox1_Text += ("WARNING: Table header for " + table_header + " unchanged - was already set to '" + to_config.TableHeader[table_header] + "'\n");
                        }
                        // Data and comment entries are created empty if missing, so the target
                        // holds a full entry set for each header.
                        if (!to_config.TableData.Contains(table_header))
                        {
                            to_config.TableData[table_header] = "";
                        }
                        if (!to_config.TableComment.Contains(table_header))
                        {
                            to_config.TableComment[table_header] = "";
                        }
                        if (from_config != null)
                        {
                            // Entries are removed from the source only when it held data for this
                            // header. A header or comment without data is left in place.
                            if (from_config.TableData.Contains(table_header))
                            {
                                from_config.TableData.Remove(table_header);
                                if (from_config.TableComment.Contains(table_header))
                                    from_config.TableComment.Remove(table_header);
                                if (from_config.TableHeader.Contains(table_header))
                                    from_config.TableHeader.Remove(table_header);
                                if (move_table_header)
                                    this_richTextBox1_Text += ("Removed table header " + table_header + " from " + to_config_name + "\n");
                                else
                                    this_richTextBox1_Text += ("WARNING: [change_table_header] on table header that existed in different file - Removed table header " + table_header + " from " + to_config_name + "\n");
                            }
                        }
                    }
                }
            }
            else
            {
                // new_fname is the lowercased part of fullname picked by BaseRout.StringPart on
                // backslashes, and it decides the path taken below.
                string new_fname = BaseRout.StringPart(fullname, '\\', false, false, "").ToLower();

                // With no text supplied, the content is read from fullname on disk.
                if (modfile == null)
                    modfile = BaseRout.FileToTextBinary(fullname);
                if (new_fname.EndsWith(".sed")) // Edit file
                {
                    this_richTextBox1_Text += ("Processing multi file editor " + new_fname + "\n");
                    string[] modfile_split = modfile.Replace("\r\n", "\n").Split(new char[] { '\n' });

                    // Hold the pending section: its target file, its command word and the lines
                    // gathered for it.
                    string prog_name = "";
                    string update_cmd = "";
                    string execute_cmd = "";


                    for (int i = 0; i < modfile_split.Length; i++)
                    {
                        // Plain #endif lines are ignored, including one that closes a kept block.
                        if (modfile_split[i].StartsWith("#endif")) continue;//Allow for cascade `if` 'endif' to be ignored

                        string[] if_split = modfile_split[i].Split(new char[] { ' ' });
                        
                        // "#ifdef key value" keeps the block when run_parms[key] contains value,
                        // ignoring case, and #ifndef is the opposite. "#ifin key list" keeps it
                        // when the list contains run_parms[key], so "#ifin region east,west" is
                        // kept for region "west"; #ifnin is the opposite. Any other #if line with
                        // three parts is kept.
                        if (modfile_split[i].StartsWith("#if") && if_split.Length >= 3)
                        {

                            bool remove = modfile_split[i].StartsWith("#ifdef ") && !run_parms.GetString(if_split[1]).ToLower().Contains(if_split[2].ToLower());
                            remove = remove || (modfile_split[i].StartsWith("#ifndef ") && run_parms.GetString(if_split[1]).ToLower().Contains(if_split[2].ToLower()));
                            remove = remove || (modfile_split[i].StartsWith("#ifin ") && !if_split[2].ToLower().Contains(run_parms.GetString(if_split[1]).ToLower()));
                            remove = remove || (modfile_split[i].StartsWith("#ifnin ") && if_split[2].ToLower().Contains(run_parms.GetString(if_split[1]).ToLower()));
                            if (remove)
                            {
                                this_richTextBox1_Text += ("Skipping if " + modfile_split[i] + "\n");
                                
                                // Skipping stops at the first #endif, and the outer loop's
                                // increment then moves past it. No nesting is counted, so an inner
                                // #endif ends the skip of an outer block.
                                for (; i < modfile_split.Length; i++)
                                {
                                    if (modfile_split[i].StartsWith("#endif"))
                                        break;
                                }
                            }
                            else
                                this_richTextBox1_Text += ("If matched " + modfile_split[i] + "\n");

                        }
                        else
                            if (modfile_split[i].StartsWith("[script]") || modfile_split[i].StartsWith("[copy]") || modfile_split[i].StartsWith("[script_replace]") || modfile_split[i].StartsWith("[script_find_replace]")
                            || modfile_split[i].StartsWith("[add_table_header]") || modfile_split[i].StartsWith("[change_table_header]") || modfile_split[i].StartsWith("[remove_file]"))
                        {
                            // For fipaypin builds, a [script] section aimed at fipayeps_def.cfg is
                            // redirected to fipaypincs_def.cfg.
                            if (isfipaypin)
                            {
                                if (modfile_split[i].StartsWith("[script]"))
                                {
                                    if (modfile_split[i].Substring("[script]".Length).ToLower().Trim().Equals("fipayeps_def.cfg"))
                                    {
                                        modfile_split[i] = "[script] fipaypincs_def.cfg";
                                    }

                                }
                            }
                            // The previous section is dispatched with its gathered lines before a
                            // new one starts. The "\\" prefix marks the call as a target name, so
                            // the whole-file copy below is not done for it. Sections named
                            // "comments" are never dispatched, and tlv.cfg is routed as
                            // delta_tlv.cfg.
                            if (execute_cmd != "" && prog_name != "")
                            {
                                if (prog_name == "tlv.cfg") prog_name = "delta_tlv.cfg";

                                if (prog_name != "comments")
                                    fix_eps_files(basedir, addin_dir, islinux, ("\\" + prog_name), update_cmd, execute_cmd, run_parms, ref this_richTextBox1_Text, ref this_richTextBox_customer_delta_Text, skip_copy);
                            }
                            // current_line is updated only after the dispatch, so while the
                            // previous section runs it still holds that section's command line,
                            // which the !!!create_if_missing check reads. A command line needs a
                            // second space-separated field.
                            run_parms[("current_line")] = (modfile_split[i]);
                            prog_name = modfile_split[i].Split(new char[] { ' ' })[1];
                            execute_cmd = modfile_split[i].Split(new char[] { ' ' })[0];
                            update_cmd = "";
                            // Removal, find-and-replace and copy clear prog_name because they
                            // finish their work here and must not be dispatched later.
                            if (modfile_split[i].StartsWith("[remove_file]"))
                            {
                                if (BaseRout.FileExists(basedir + ("\\" + prog_name)))
                                {
                                    this_richTextBox1_Text += (" Deleting file " + prog_name + "\n");
                                    BaseRout.FileDelete(basedir + ("\\" + prog_name));
                                }
                                prog_name = "";
                            }
                            else if (modfile_split[i].StartsWith("[script_find_replace]"))
                            {
                                if (modfile_split[i].Split(new char[] { ' ' }).Length < 2)
                                {
                                    this_richTextBox1_Text += (" Find & Replace filename " + modfile_split[i] + "\n");
                                }
                                else
                                if (BaseRout.FileExists(basedir + ("\\" + prog_name)))
                                {
                                    // Reads find/replace pairs from the lines that follow until a
                                    // line starting with "[" or "#if". Blank and "//" lines are
                                    // skipped, only lines with exactly two space-separated parts
                                    // are used, and "%20%" stands for a space.
                                    int pos = i + 1; //expect find/replace immediatly after [script_find_replace]
                                    string curfile = BaseRout.FileToTextBinary(basedir + ("\\" + prog_name));
                                    bool replaced_one = false;
                                    while (pos < modfile_split.Length)
                                    {
                                        if (modfile_split[pos].StartsWith("#if"))
                                            break;
                                        if (modfile_split[pos].StartsWith("["))
                                            break;
                                        if (modfile_split[pos] == "" || modfile_split[pos].StartsWith("//"))
                                        {
                                        }
                                        else
                                        {
                                            string[] find_replace = modfile_split[pos].Split(new char[] { ' ' });
                                            string lower_curfile = curfile.ToLower();
                                            if (find_replace.Length == 2)
                                            {
                                                int first_char_to_search = 0;
                                                find_replace[0] = find_replace[0].Replace("%20%", " ");
                                                find_replace[1] = find_replace[1].Replace("%20%", " ");
                                                do
                                                {
                                                    // The search ignores case by using a lowered copy,
                                                    // rebuilt after each replacement. It resumes after
                                                    // the inserted text, so a replacement containing the
                                                    // find text is not matched again. Find "ab" and
                                                    // replace "xab" turn "ab ab" into "xab ab", then
                                                    // "xab xab", then stop.
                                                    int pos_of_find = lower_curfile.IndexOf(find_replace[0].ToLower(), first_char_to_search);
                                                    // An empty find text would match at every position,
                                                    // so it stops the loop.
                                                    if (pos_of_find < 0 || find_replace[0] == "")
                                                        break;
                                                    replaced_one = true;
                                                    string new_curfile = curfile.Substring(0, pos_of_find) +
                                                        find_replace[1] +
                                                        curfile.Substring(pos_of_find + find_replace[0].Length);
                                                    curfile = new_curfile;
                                                    lower_curfile = curfile.ToLower();
                                                    first_char_to_search = pos_of_find + find_replace[1].Length;
                                                    this_richTextBox1_Text += (" Replaced " + prog_name + " " + modfile_split[pos] + "\n");
                                                } while (true);
                                            }
                                                
                                        }
                                        pos++;
                                    }
                                    // The outer loop's increment lands on the line that ended the
                                    // scan, so that line is handled as the next command or
                                    // condition.
                                    i = pos - 1;
                                    if (replaced_one)
                                    {
                                        // The file is written back only if at least one
                                        // replacement was made.
                                        BaseRout.FileFromTextBinary(basedir + ("\\" + prog_name), curfile);
                                        this_richTextBox1_Text += (" Creating SELVARASp Find & Replace " + prog_name + "\n");
                                    }
                                    else
                                        this_richTextBox1_Text += (" Skipping, nothing changed SELVARASp Find & Replace " + prog_name + "\n");
                                }
                                else
                                {
                                    this_richTextBox1_Text += (" Find & Replace Missing file " + modfile_split[i] + "\n");
                                }
                                prog_name = "";
                            }
                            else if (modfile_split[i].StartsWith("[copy]"))
                            {
                                // Copies are skipped on one named machine or when skip_copy is
                                // set.
                                if (Environment.GetEnvironmentVariable("COMPUTERNAME") == ("DESKTOP-EXAMPLE") | skip_copy)
                                    prog_name = "";
                                else
                                {
                                    // A dropbox UNC source must exist, or this throws
                                    // FileNotFoundException. It is cached under a name built from
                                    // its path ('_' to '~', '\\' to '_') plus its last write time
                                    // as 14 digits. An unchanged source is therefore cached once,
                                    // while a changed one gets a new cache entry. The cached copy
                                    // is then placed in basedir under the source's own file name.
                                    if (prog_name.StartsWith(@"\\") && prog_name.ToLower().Contains(@"ajbdropbox"))
                                    {
                                        if (!BaseRout.FileExists(prog_name))
                                        {
                                            throw new FileNotFoundException("Following file does not exsit or not accessible, please check your configuration\r\n", prog_name + "\r\n");
                                        }

                                        this_richTextBox1_Text += ("Copying file " + prog_name + "\n");
                                        FileInfo fi = new System.IO.FileInfo(prog_name);
                                        string localcopy = @"u:\rfs_attachments\workflow_launcher\";
                                        string newname = "";
                                        newname = prog_name.Replace("_", "~").Replace("\\", "_");
                                        DateTime timestamp = fi.LastWriteTime;
                                        localcopy = localcopy + newname + timestamp.ToString("yyyyMMddHHmmss");
                                        if (!BaseRout.FileExists(localcopy))   // copy if it doesn't already exist
                                            BaseRout.FileCopy(prog_name, localcopy, true);
                                        BaseRout.FileCopy(localcopy, basedir + ("\\" + Path.GetFileName(prog_name)), true);
                                        // In the customer delta text, the command line is prefixed
                                        // with "\\" and followed by a "[copy]" line naming the
                                        // cache file, so that text later takes the cache branch
                                        // below.
                                        this_richTextBox_customer_delta_Text = this_richTextBox_customer_delta_Text.Replace(modfile_split[i] + "\n", @"\\" + modfile_split[i] + "\n" + "[copy] " + localcopy + "\n");
                                    }
                                    else
                                    {
                                        // Reverses the cache naming.
                                        // "...\__srv_ajbdropbox_my~file.cfg" with its 14-digit
                                        // suffix becomes "my_file.cfg" with the suffix, then loses
                                        // the last 14 characters to give "my_file.cfg". The
                                        // leading "u:\rfs_attachments\workflow_launcher" is
                                        // accepted only in that exact case.
                                        if (prog_name.StartsWith(@"u:\rfs_attachments\workflow_launcher"))
                                        {
                                            this_richTextBox1_Text += ("Copying file " + prog_name + "\n");
                                            string actualfile = Path.GetFileName(prog_name.Replace("_", "\\").Replace("~", "_"));
                                            if (actualfile.Length > 14)
                                                actualfile = actualfile.Substring(0, actualfile.Length - 14);
                                            BaseRout.FileCopy(prog_name, basedir + ("\\" + actualfile), true);
                                        }
                                        else
                                        {
                                            this_richTextBox1_Text += (" Copy command must contain a unc name from a ajbdropbox ie. \\\\johndoe\\\\ajbdropbox!!!\n");
                                            throw new Exception(modfile_split[i] + " Copy command must contain a unc name from a ajbdropbox ie. \\\\johndoe\\\\ajbdropbox!!!");
                                        }
                                    }
                                    prog_name = "";
                                }
                            }
                        }
                        else
                            update_cmd = update_cmd + modfile_split[i] + "\r\n";
                    }
                    // The last section is dispatched only if it gathered lines, while the in-loop
                    // dispatch runs even when it has none.
                    if (update_cmd != "")
                    {
                        if (prog_name == "tlv.cfg") prog_name = "delta_tlv.cfg";
                        if (prog_name != "comments")
                            fix_eps_files(basedir, addin_dir, islinux, ("\\" + prog_name), update_cmd, execute_cmd, run_parms, ref this_richTextBox1_Text, ref this_richTextBox_customer_delta_Text, skip_copy); //single file
                    }
                }
                else
                {
                    // is_mergeable_file marks the text config types that can be merged
                    // line by line; any other file is copied whole unless a script command was
                    // given.
                    bool is_mergeable_file = new_fname.EndsWith(".db") || new_fname.EndsWith(".tbl") || new_fname.EndsWith(".cfg") || new_fname.EndsWith(".prc") || new_fname.StartsWith("dbinfile") || new_fname.EndsWith(".dat");
                    // Non-mergeable files outside script commands are copied whole. This happens
                    // only when fullname is a real path, not a "\\"-prefixed name from a .sed
                    // dispatch.
                    if (!is_mergeable_file && cmdType != "[script_replace]" && cmdType != "[script]")  //Replace file complete (not xml)
                    {
                        if (!fullname.StartsWith("\\"))
                        {
                            BaseRout.FileCopy(fullname, (basedir + ("\\" + new_fname)), true);
                            this_richTextBox1_Text += ("Copying file " + new_fname + "\n");
                            if (new_fname == "fipayeps_config.xml")
                            {
                                // After copying fipayeps_config.xml, the config is reloaded and
                                // each of its tables is written to basedir, but only where a file
                                // of that name already exists.
                                config = new EpsXmlConfig(basedir + ("\\fipayeps_config.xml"), true);
                                foreach (string c in config.TableData.Keys)
                                {

                                    if (BaseRout.FileExists(basedir + ("\\" + c)))
                                        BaseRout.FileFromTextBinary(basedir + ("\\" + c), config.TableData.GetString(c));
                                }
                            }
                        }
                    }
                    else
                    {
                        // delta_tlv.cfg edits are written to tlv.cfg, while revised_file still
                        // receives the delta name for its key rules.
                        bool is_full_replace = cmdType == "[script_replace]";
                        string lookup_new_fname = new_fname;
                        if (new_fname == "delta_tlv.cfg")
                        {
                            lookup_new_fname = new_fname;
                            new_fname = "tlv.cfg";
                        }
                        // Each loaded configuration holding this file as a table gets the same
                        // edit in XML mode.
                        if (site != null && site.TableData.Contains(new_fname)) site.TableData[new_fname] = (revised_file(lookup_new_fname, site.TableData.GetString(new_fname), modfile, islinux, true, is_full_replace, ref this_richTextBox1_Text));
                        if (config != null && config.TableData.Contains(new_fname)) config.TableData[new_fname] = (revised_file(lookup_new_fname, config.TableData.GetString(new_fname), modfile, islinux, true, is_full_replace, ref this_richTextBox1_Text));
                        if (pinconfig != null && pinconfig.TableData.Contains(new_fname)) pinconfig.TableData[new_fname] = (revised_file(lookup_new_fname, pinconfig.TableData.GetString(new_fname), modfile, islinux, true, is_full_replace, ref this_richTextBox1_Text));
                        if (pinconfig2 != null && pinconfig2.TableData.Contains(new_fname)) pinconfig2.TableData[new_fname] = (revised_file(lookup_new_fname, pinconfig2.TableData.GetString(new_fname), modfile, islinux, true, is_full_replace, ref this_richTextBox1_Text));
                        // terminal.db changes are applied only to the loaded tables, never to
                        // disk.
                        if (new_fname == "terminal.db") return;
                        // The file on disk is revised in non-XML mode.
                        string expected_ = revised_file(lookup_new_fname, BaseRout.DefaultValue(BaseRout.FileToTextBinary(basedir + ("\\" + new_fname))), modfile, islinux, false, is_full_replace, ref this_richTextBox1_Text);
                        // Stores the result in run_parms under the file name, lowercased with
                        // spaces and hyphens turned into underscores, so later #ifdef or #ifin
                        // lines in the same script can test file content. "Mode = on-line" becomes
                        // "mode_=_on_line". It is stored even when the write below is skipped.
                        run_parms[(new_fname)] = (expected_.ToLower().Replace(" ", "_").Replace("-", "_"));

                        // With !!!create_if_missing on the command line, an existing file is left
                        // as it is and only a missing file is written.
                        if (run_parms.GetString("current_line").ToLower().Contains("!!!create_if_missing"))
                        {
                            if (BaseRout.FileExists(basedir + ("\\" + new_fname)))
                                return;
                        }
                        BaseRout.FileFromTextBinary(basedir + ("\\" + new_fname), expected_);
                    }
                }

            }
        }

    }
}
