/*
 * Builds a text report from a template table and a list of row tables. CreateReport reads the line
 * width from MaxLineWidth, then GenerateReport writes an optional Header line, one Body line per
 * row and an optional Footer line. Each template line is scanned for bracketed placeholders such
 * as [AMT,R,10]. Each placeholder is replaced with a value from the current row, or else from the
 * template data, then padded, masked or cut as its format letters say. maxRowWidth is instance
 * state set by each CreateReport call and read by the formatting steps, so it must be set before
 * any line is formatted.
 */
using System;
using System.Collections;
using System.Text;
using SELVARA.Collection;
using System.Text.RegularExpressions;

namespace SELVARA.Console
{
    public class ReportGenerator
    {
        /// <summary>
        /// Line width from the template's MaxLineWidth. It is 0 when none is given, and then no
        /// element is cut and no line width handling runs.
        /// </summary>
        int maxRowWidth = 0;
        public ReportGenerator()
        {
        }

        /// <summary>
        /// Strips the outer brackets and appends ",,," so a placeholder with fewer fields still
        /// yields three entries. For example "[amt,R,10]" gives name "AMT", format "R" and width
        /// 10, while "[amt]" gives an empty format and falls back to maxRowWidth as its width.
        /// </summary>
        void ExtractFormatInfo(string formatElement, out string name, out string format, out int minElementWidth)
        {
            String[] nameFormat = (formatElement.Substring(1, formatElement.Length - 2) + ",,,").Split(',');
            name = nameFormat[0].Trim().ToUpper();
            format = nameFormat[1].Trim();
            String strmewid = nameFormat[2].Trim();
            minElementWidth = BaseRout.atoi(strmewid, 0);
            if (minElementWidth<=0)
                minElementWidth = maxRowWidth;

        }

        /// <summary>
        /// Finds the length of the longest value stored under elementName across all report rows,
        /// skipping rows without that key. The result is 0 when no row has it, and it is used so a
        /// column lines up across body lines.
        /// </summary>
        void GetColumnWidth(string elementName, ArrayList allReportRows, out int minColumnWidth)
        {
            minColumnWidth = 0;
            foreach (Hashtable rowData in allReportRows)
                if (rowData.Contains(elementName))
                    if ((rowData[elementName] as string).Length > minColumnWidth)
                        minColumnWidth = (rowData[elementName] as string).Length;
        }

        /// <summary>
        /// Resolves one placeholder to text. The value is looked up in the current row first, then
        /// in the template data. The format letters are applied in a fixed order: K trims, R and L
        /// pad to the minimum width, C pads left, m masks through BaseRout, and 5 keeps the last
        /// four characters. M and G only set the line type. The text is then padded to the minimum
        /// width and the column width, and cut to maxRowWidth.
        /// </summary>
        string ProcessFormatingElement(string rowElement, HashtableIgnoreCase rowVariables, HashtableIgnoreCase templateData, ArrayList allReportRows, ref char lineType)
        {
            string name, format;
            int minElementWidth;
            ExtractFormatInfo(rowElement, out name, out format, out minElementWidth);
            // A placeholder with no value in this row or in the template data is left in the output as it is written.
            if ((rowVariables == null || !rowVariables.ContainsKey(name)) && !templateData.ContainsKey(name))
                return rowElement;

            int r;
            GetColumnWidth(name, allReportRows, out r);
            string rowText = null;
            if (rowVariables != null && rowVariables.ContainsKey(name))
                rowText = rowVariables.GetString(name);
            else
                rowText = templateData.GetString(name);
            // Format letters are case-sensitive, so 'm' (mask) and 'M' (line type) are separate
            // options.
            int j = format.IndexOf('K');
            if (j >= 0)
                rowText = rowText.Trim();
            j = format.IndexOf('R');
            if (j >= 0)
                if (rowText.Length < minElementWidth)
                    rowText = rowText.PadLeft(minElementWidth, ' ');
            j = format.IndexOf('L');
            if (j >= 0)
                if (rowText.Length < minElementWidth)
                    rowText = rowText.PadRight(minElementWidth, ' ');
            j = format.IndexOf('C');
            if (j >= 0)
                if (rowText.Length < minElementWidth - 2)
                    rowText = rowText.PadLeft((minElementWidth - rowText.Length) / 2, ' ');
            j = format.IndexOf('m');
            if (j >= 0)
                rowText = BaseRout.RTS_maskAccount(rowText);
            // Keeps the last four characters and fills the rest of the new width with '*'. For
            // "1234567890", l = 6, Substring gives "7890", and PadLeft(6) gives "**7890". Values
            // of five characters or fewer are left unchanged.
            j = format.IndexOf('5');
            if (j >= 0)
                if (rowText.Length > 5)
                {
                    int l = rowText.Length - 4;
                    rowText = rowText.Substring(l).PadLeft(l, '*');
                }

            // Any element on the line may set the line type. A later element overrides an earlier
            // one, and G wins over M within one element.
            j = format.IndexOf('M');
            if (j >= 0)
                lineType = 'M';
            j = format.IndexOf('G');
            if (j >= 0)
                lineType = 'G';

            // Pads first to the minimum width and then to the column width, so the larger of the
            // two decides. For example, width 5 with a widest column value of 8 pads to 8.
            if (rowText.Length < minElementWidth)
                rowText = rowText.PadRight(minElementWidth, ' ');
            if (rowText.Length < r)
                rowText = rowText.PadRight(r, ' ');

            // The cut applies only when a line width is set, and it can shorten a value below its
            // column width.
            if (maxRowWidth > 0 && rowText.Length > maxRowWidth)
                rowText = rowText.Substring(0, maxRowWidth);

            return rowText;
        }

        /// <summary>
        /// Parses the line and formats it into a fresh buffer, so the result holds only this line.
        /// </summary>
        string FormatOneLine(string formatString, HashtableIgnoreCase templateData, ArrayList repData, HashtableIgnoreCase rowData)
        {
            MatchCollection brkPoints = DeCodeOneLine(formatString);//regular expression parse of current row
            return (FormatOneLine(null, formatString, brkPoints, templateData, repData, rowData));
        }

        /// <summary>
        /// Matches '[', a letter, then any letters, digits, spaces, tabs, hyphens or commas, then
        /// ']'. "[Total, R, 12]" matches, but "[1x]" does not and stays as literal text.
        /// </summary>
        MatchCollection DeCodeOneLine(string formatString)
        {
            Regex r = new Regex(@"\[[a-zA-Z][- 	a-zA-Z0-9,]*\]");
            return r.Matches(formatString);
        }
        /// <summary>
        /// Copies the literal text between matches and the resolved value of each match into sb.
        /// When a buffer is passed in, the new text is appended to what it already holds, and the
        /// returned string includes that earlier content.
        /// </summary>
        string FormatOneLine(ArrayByte sb, string formatString, MatchCollection matches, HashtableIgnoreCase templateData, ArrayList repData, HashtableIgnoreCase rowData)
        {
            if (sb == null)
                sb = new ArrayByte();//for the current row of output

            int lastInx = 0;
            char lineType = ' ';//Muliple Client (M, or Fixed G)

            foreach (Match match in matches)
            {
                if (lastInx < match.Index)
                    sb.Append(formatString.Substring(lastInx, match.Index - lastInx));
                sb.Append(ProcessFormatingElement(match.Value, rowData, templateData, repData, ref lineType));
                lastInx = match.Index + match.Length;
            }

            if (lastInx < formatString.Length)
                sb.Append(formatString.Substring(lastInx));

            string rowString = sb.ToString();
            if (maxRowWidth > 0)
            {
                switch (lineType)
                {
                    case 'M':
                        string[] rowChunks = rowString.Split(new char[] { '|' });
                        rowString = "";
                        foreach (string chunk in rowChunks)
                        {
                            string padded = BaseRout.PadChopRight(chunk, maxRowWidth);
                            rowString = padded;
                        }
                        break;
                    case 'G':
                        // Pads to the next whole multiple of maxRowWidth. With width 40 and length
                        // 50 this gives (50/40 + 1) * 40 = 80.
                        rowString = rowString.PadRight((rowString.Length / maxRowWidth + 1) * maxRowWidth);
                        break;
                    default://' '
                        // Forces the line to exactly maxRowWidth characters by padding, then
                        // cutting.
                        rowString = rowString.PadRight(maxRowWidth);
                        if (rowString.Length > maxRowWidth)
                            rowString = rowString.Substring(0, maxRowWidth);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Header and Footer are formatted with no row, so only template data fills their
        /// placeholders. The Body pattern is parsed once and reused for every row, and each row is
        /// appended into the shared output buffer. No separator is added between rows, so line
        /// breaks must come from the Body text itself.
        /// </summary>
        string GenerateReport(HashtableIgnoreCase templateData, ArrayList repData)
        {
            ArrayByte sb = new ArrayByte();//for the whole output

            if (templateData.ContainsKey("Header"))
                sb.Append(FormatOneLine(templateData.GetString("Header"), templateData, repData, null));

            if (templateData.ContainsKey("Body"))
            {
                string formatString = templateData.GetString("Body");
                MatchCollection brkPoints = DeCodeOneLine(formatString);//regular expression parse of current row
                foreach (HashtableIgnoreCase currentRow in repData)
                    FormatOneLine(sb, formatString, brkPoints, templateData, repData, currentRow);
            }

            if (templateData.ContainsKey("Footer"))
                sb.Append(FormatOneLine(templateData.GetString("Footer"), templateData, repData, null));

            return (sb.ToString());
        }

        public string CreateReport(HashtableIgnoreCase dataMatrix, ArrayList repData)
        {
            // MaxLineWidth defaults to 0 when the template lacks it. It must be stored before
            // GenerateReport runs because every formatting step reads it.
            maxRowWidth = dataMatrix.GetInt("MaxLineWidth", 0);
            return (GenerateReport(dataMatrix, repData));
        }
    }
}
