/*
 * Checks a label's settings: height and width must be positive, margin must not be negative,
 * orientation and type must be set, and the template must be non-empty, in which case its markup
 * is parsed. The template is scanned character by character into per-line lists of opening and
 * closing tags, plus a list of positioned text and tag entries. Meanwhile a stack of open tags
 * catches unmatched closing tags and tags left open at a line end. The per-line rules run only
 * after the scan, and only while no messages exist: text after a closed center or right tag,
 * duplicate or nested tags, bottom placement and wrap position. All parsing state lives in
 * instance fields that are only appended to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
  internal class LabelValidator : NodeSettingsValidator
  {
    /// <summary>
    /// The cast yields null when Target is not a Label.
    /// </summary>
    private Label Label
    {
      get
      {
        return Target as Label;
      }
    }

    internal const string OpenTagCharacter = "<";
    internal const string CloseTagCharacter = ">";
    internal const string EndOfLineCharacter = "\r";
    internal const string BoldLabelTemplateTag = "bold";
    internal const string BottomLabelTemplateTag = "bottom";
    internal const string CenterLabelTemplateTag = "center";
    internal const string DoubleHeightLabelTemplateTag = "doubleheight";
    internal const string DoubleWidthLabelTemplateTag = "doublewidth";
    internal const string FontBLabelTemplateTag = "fontb";
    internal const string InvertLabelTemplateTag = "invert";
    internal const string RightLabelTemplateTag = "right";
    internal const string WrapLabelTemplateTag = "wrap";

    internal List<LabelTemplateTag> MultiLineStackOfTags;
    /// <summary>
    /// Recognised tag types that are opened and not yet closed. AddTagToLists pushes onto it and
    /// CheckCloseTag pops from it, and it is not cleared between lines.
    /// </summary>
    internal List<LabelTemplateTag> PerLineStackOfTags;
    /// <summary>
    /// One list per template line, holding every tag on that line in order, including closing tags
    /// and unrecognised names of type None.
    /// </summary>
    internal List<List<LabelTemplateTag>> RunningListOfTags;
    /// <summary>
    /// Each entry holds a line index, a character position, a single text character (or empty for a
    /// tag), and the tag (a new default tag for text).
    /// </summary>
    internal List<Tuple<int, int, string, LabelTemplateTag>> RunningListOfTextAndTags;

    /// <summary>
    /// Tag types already reported as opened more than once on a line, so each type's duplicate
    /// message is added at most once per validator instance.
    /// </summary>
    internal readonly HashSet<LabelTemplateTagType> DuplicatedTags = new HashSet<LabelTemplateTagType>();

    public LabelValidator(ValidationContext validationContext)
      : base(validationContext)
    {
      MultiLineStackOfTags = new List<LabelTemplateTag>();
      PerLineStackOfTags = new List<LabelTemplateTag>();
      RunningListOfTags = new List<List<LabelTemplateTag>>();
      RunningListOfTextAndTags = new List<Tuple<int, int, string, LabelTemplateTag>>();
    }

    /// <summary>
    /// Every check runs whatever the earlier ones found, so one call can report several messages;
    /// template parsing happens between the orientation and type checks.
    /// </summary>
    protected override void ValidateCore()
    {
      if (Label.Height <= 0)
      {
        AddSimpleValidationMessage(ValidationMessages.LabelHeightRequired);
      }
      if (Label.Margin < 0)
      {
        AddSimpleValidationMessage(ValidationMessages.LabelMarginRequired);
      }
      if (Label.Orientation == LabelOrientation.NotSet)
      {
        AddSimpleValidationMessage(ValidationMessages.LabelOrientationRequired);
      }
      if (string.IsNullOrEmpty(Label.Template))
      {
        AddSimpleValidationMessage(ValidationMessages.LabelTemplateRequired);
      }
      else
      {
        ValidateLabelTemplateValue(Label.Template);
      }
      if (Label.Type == LabelType.NotSet)
      {
        AddSimpleValidationMessage(ValidationMessages.LabelTypeRequired);
      }
      if (Label.Width <= 0)
      {
        AddSimpleValidationMessage(ValidationMessages.LabelWidthRequired);
      }
    }

    /// <summary>
    /// Adds the tag to running totals.
    /// </summary>
    /// <param name="open">true if the start to a bracketed entry.</param>
    /// <param name="currentTagType">The LabelTemplateTagType of the current tag.</param>
    private void AddTagToLists(bool open, LabelTemplateTagType currentTagType)
    {
      // Only recognised opening tags go on the stack, but every tag, including closing and None
      // tags, is recorded on the current line.
      var currentTag = new LabelTemplateTag { Open = open, Type = currentTagType };
      if (currentTag.Open && currentTag.Type != LabelTemplateTagType.None)
      {
        PerLineStackOfTags.Add(currentTag);
      }

      RunningListOfTags.Last().Add(currentTag);
    }

    /// <summary>
    /// Handles if the being added tag is closing.
    /// </summary>
    /// <param name="currentTagType">The LabelTemplateTagType of the current tag.</param>
    /// <returns>True if current tag has just been closed.</returns>
    private bool CheckCloseTag(LabelTemplateTagType currentTagType)
    {
      var result = false;
      var lastIndex = PerLineStackOfTags.Count - 1;

      // With nothing open, a closing tag is an error. The exception is a closing invert on any
      // line after the first, which skips this message but still returns false below.
      if (lastIndex < 0)
      {
        if (currentTagType != LabelTemplateTagType.Invert || RunningListOfTags.Count == 1)
        {
          // The formatted value is Count + 1, which is 1 here because the stack is empty.
          AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateCannotStartLineWithClosingTag, PerLineStackOfTags.Count + 1));
          return result;
        }
      }

      // A close matches only the most recently opened tag; for example <bold><center></bold> fails
      // because center is on top.
      if (lastIndex >= 0 && PerLineStackOfTags[lastIndex].Open && PerLineStackOfTags[lastIndex].Type == currentTagType)
      {
        PerLineStackOfTags.RemoveAt(lastIndex);
        result = true;
      }

      return result;
    }

    private void CheckForDuplicateOpenTags(List<LabelTemplateTag> currentLine, LabelTemplateTagType tagToFind)
    {
      // Counts opening tags of this type anywhere on the line, so <right>a</right><right>b</right>
      // is reported even though the first one was closed.
      if (!DuplicatedTags.Contains(tagToFind) && currentLine.Count(i => i.Open && i.Type == tagToFind) > 1)
      {
        AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateDuplicateOpenTags, tagToFind));
        DuplicatedTags.Add(tagToFind);
      }
    }

    /// <summary>
    /// Handles checking for nested tags of the same type.
    /// </summary>
    /// <param name="line">Current line being checked.</param>
    /// <param name="index">Index of current tag being checked.</param>
    private void CheckForNestedDuplicateTags(List<LabelTemplateTag> line, int index)
    {
      var currentTag = line[index];

      // Scans the later tags of the line up to the tag that ends this one's scope. For
      // <bold>a<bold>b</bold></bold>, the inner opening bold at index 1 is reported and the scan
      // stops at the closing bold at index 2.
      for (var i = index + 1; i < line.Count; i++)
      {
        if ((currentTag.Open && !line[i].Open && line[i].Type == currentTag.Type) ||
            (!currentTag.Open && line[i].Open && line[i].Type == currentTag.Type))
        {
          break;
        }

        // This is reachable only for an opening current tag, because for a closing one the same
        // condition already caused the break above.
        if (line[i].Open && line[i].Type == currentTag.Type)
        {
          AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateInvalidNestedTags, currentTag.Type));
        }
      }
    }

    private LabelTemplateTagType GetTagTypeFromInput(string value)
    {
      var result = LabelTemplateTagType.None;
      // Lower-casing makes tag names case-insensitive; any unlisted name, including the empty one
      // from <>, maps to None.
      switch (value.ToLower())
      {
        case BoldLabelTemplateTag:
          result = LabelTemplateTagType.Bold;
          break;
        case BottomLabelTemplateTag:
          result = LabelTemplateTagType.Bottom;
          break;
        case CenterLabelTemplateTag:
          result = LabelTemplateTagType.Center;
          break;
        case DoubleHeightLabelTemplateTag:
          result = LabelTemplateTagType.DoubleHeight;
          break;
        case DoubleWidthLabelTemplateTag:
          result = LabelTemplateTagType.DoubleWidth;
          break;
        case FontBLabelTemplateTag:
          result = LabelTemplateTagType.FontB;
          break;
        case InvertLabelTemplateTag:
          result = LabelTemplateTagType.Invert;
          break;
        case RightLabelTemplateTag:
          result = LabelTemplateTagType.Right;
          break;
        case WrapLabelTemplateTag:
          result = LabelTemplateTagType.Wrap;
          break;
      }

      return result;
    }

    private void ValidateLabelTemplateValue(string template)
    {
      var thisIsEndOfTheLine = false;

      RunningListOfTags.Add(new List<LabelTemplateTag>());
      //Replace single instances of \n with \r as other wise tests reported invalid tag staircase issue
      template = Regex.Replace(template, @"(?<!\r)\n", "\r");
      // In a \r\n pair the \r ends the line and the \n is scanned as an ordinary character.
      // Appending a final \r makes sure the last line is flushed and its unclosed tags are
      // reported.
      if (!template.EndsWith(EndOfLineCharacter))
      {
        template += "\r";
      }
      // Runs one step past the end with an empty character, so the line ended by the final \r is
      // still flushed, and the empty value stops an extra line list from being added.
      for (var i = 0; i <= template.Length; i++)
      {
        var currentCharAsString = i < template.Length ? template[i].ToString() : string.Empty;

        //flush the current line at the start of the next line
        if (thisIsEndOfTheLine)
        {
          // Tags still open at a line end are reported here, but the stack is not reset.
          if (PerLineStackOfTags.Count > 0 && PerLineStackOfTags.Any())
          {
            AddSimpleValidationMessage(ValidationMessages.LabelTemplateUnclosedTag);
          }

          if (!string.IsNullOrEmpty(currentCharAsString))
          {
            RunningListOfTags.Add(new List<LabelTemplateTag>());
          }

          thisIsEndOfTheLine = false;
        }

        switch (currentCharAsString)
        {
          case OpenTagCharacter:
            // Searches for > from the < position. If there is none, only the < is skipped and the
            // following characters are scanned as text.
            var end = template.IndexOf(CloseTagCharacter, i);
            if (end < 0)
            {
              AddSimpleValidationMessage(ValidationMessages.LabelTemplateMissingCloseBracket);
              continue;
            }

            var substring = template.Substring(i + 1, end - (i + 1));
            // After a failed closing tag, the loop moves on by one character, so the tag's name
            // and its > are then scanned as text.
            if (!ValidateTagName(substring))
            {
              continue;
            }

            // Moves i onto the >. For example, <bold> at 0 gives the substring bold and i = 0 + 4
            // + 1 = 5, and the loop increment resumes after it.
            i = i + substring.Length + 1;
            // Records the tag that AddTagToLists just appended, with the position of its >.
            RunningListOfTextAndTags.Add(Tuple.Create(RunningListOfTags.Count - 1, i, string.Empty, RunningListOfTags.Last().Last()));
            break;
          case EndOfLineCharacter:
            thisIsEndOfTheLine = true;
            break;
          default:
            // Text is recorded only when the line has no tags yet or its latest tag is a
            // recognised closing tag; text inside an open tag or after an unrecognised tag is not
            // stored.
            bool currentLineContainsText = RunningListOfTags.Last().Count == 0 ||
                                           (RunningListOfTags.Last().Last().Type != LabelTemplateTagType.None && !RunningListOfTags.Last().Last().Open);
            if (currentLineContainsText)
            {
              RunningListOfTextAndTags.Add(Tuple.Create(RunningListOfTags.Count - 1, i, currentCharAsString, new LabelTemplateTag()));
            }
            break;
        }
      }

      // Line-level rules run only while Messages is empty, so any message recorded before this
      // point suppresses them.
      if (!Messages.Any())
      {
        ValidateTemplateLines();
      }
    }

    /// <summary>
    /// We are assuming that the label is formated as command;text and all text must precede any command.
    /// Consider CommandA;TextA<commandB>TextB
    /// </summary>
    /// <param name="line">List of LabelTemplateTags.</param>
    private void ValidateLeftJustifiedText(List<LabelTemplateTag> line)
    {
      // allCommandsClosed turns false once a closing center or right tag is seen on this line, and
      // stays false.
      var allCommandsClosed = true;
      var currentLineIndex = RunningListOfTags.IndexOf(line);
      var invalidTag = string.Empty;

      // Entries are in template order, so only text recorded after such a closing tag is reported;
      // for <center>a</center>b, only b triggers the message.
      foreach (var textTagTuple in RunningListOfTextAndTags.Where(i => i.Item1 == currentLineIndex))
      {
        switch (textTagTuple.Item4.Type)
        {
          case LabelTemplateTagType.Center:
          case LabelTemplateTagType.Right:
            if (!textTagTuple.Item4.Open)
            {
              allCommandsClosed = false;
              invalidTag = textTagTuple.Item4.Type.ToString();
            }
            break;
          default:
            break;
        }

        if (!string.IsNullOrEmpty(textTagTuple.Item3) && !allCommandsClosed)
        {
          AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateInvalidTextAfterCurrentTag, invalidTag, currentLineIndex + 1));
        }
      }
    }

    /// <summary>
    /// Validate that the currentTag is valid in the context of the label and its tag that have been added.
    /// </summary>
    /// <param name="currentTagIndex">index of current tag in the current line.</param>
    /// <param name="currentLine">The current line with tag.</param>
    private void ValidateTagInContext(int currentTagIndex, List<LabelTemplateTag> currentLine)
    {
      var currentTag = currentLine[currentTagIndex];
      // The one-based number of this line, which is also the zero-based index of the following
      // line.
      var currentLineCount = RunningListOfTags.IndexOf(currentLine) + 1;

      switch (currentTag.Type)
      {
        case LabelTemplateTagType.Bold:
        case LabelTemplateTagType.DoubleHeight:
        case LabelTemplateTagType.DoubleWidth:
        case LabelTemplateTagType.FontB:
        case LabelTemplateTagType.Invert:
          CheckForNestedDuplicateTags(currentLine, currentTagIndex);
          break;
        case LabelTemplateTagType.Bottom:
          CheckForDuplicateOpenTags(currentLine, LabelTemplateTagType.Bottom);
          // Reported when a closing bottom is followed by a line that has tags but no bottom tag,
          // or when the following line has text entries whose tag types are all None.
          if ((!currentTag.Open && RunningListOfTags.Count > currentLineCount && RunningListOfTags[currentLineCount].All(i => i.Type != LabelTemplateTagType.Bottom) &&
               RunningListOfTags[currentLineCount].Count > 0) ||
              (RunningListOfTextAndTags.Count(i => i.Item1 == currentLineCount) > 0 &&
               RunningListOfTextAndTags.Where(i => i.Item1 == currentLineCount).All(i => i.Item4.Type == LabelTemplateTagType.None)))
          {
            AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateClosingBottomOnWrongLine, currentLineCount, RunningListOfTags.Count));
          }
          break;
        case LabelTemplateTagType.Center:
          CheckForDuplicateOpenTags(currentLine, LabelTemplateTagType.Center);
          // Only right tags placed before this center tag on the line are reported, one message
          // per such tag.
          for (var i = 0; i < currentTagIndex; i++)
          {
            if (currentLine[i].Type == LabelTemplateTagType.Right)
            {
              AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateInvalidTagWithCenterTag, currentLine[i].Type));
            }
          }
          break;
        case LabelTemplateTagType.Right:
          CheckForDuplicateOpenTags(currentLine, LabelTemplateTagType.Right);
          break;
        case LabelTemplateTagType.Wrap:
          CheckForNestedDuplicateTags(currentLine, currentTagIndex);
          // Wrap must be the line's first or last tag; for example, <wrap>a</wrap> puts them at
          // indexes 0 and 1 of a two-tag line.
          if (currentTagIndex != 0 && currentTagIndex != currentLine.Count - 1)
          {
            AddSimpleValidationMessage(ValidationMessages.LabelTemplateTagWrapShouldEncloseEntireLine);
          }
          break;
      }
    }

    /// <summary>
    /// Handles open tags, sets closed tags and determines if it's an invalid tag name.
    /// </summary>
    /// <param name="value">String contained in the brackets.</param>
    /// <returns>true if tag name is valid.</returns>
    private bool ValidateTagName(string value)
    {
      var open = true;
      // A leading / marks a closing tag and is stripped before the name lookup.
      if (value.Length > 0 && value[0].ToString() == "/")
      {
        open = false;
        value = value.Substring(1);
      }

      var currentTagType = GetTagTypeFromInput(value);

      // Only recognised closing tags are matched against the stack; an unrecognised name is kept
      // as a None tag and counts as valid.
      if (currentTagType != LabelTemplateTagType.None && !open && !CheckCloseTag(currentTagType))
      {
        AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateInvalidCloseTag, value));
        // CheckCloseTag may already have added the cannot-start message, so one unmatched close
        // can produce two messages.
        return false;
      }

      AddTagToLists(open, currentTagType);

      return true;
    }

    /// <summary>
    /// Sets the tag context for all lines in the running list of tags.
    /// </summary>
    private void ValidateTemplateLines()
    {
      foreach (var line in RunningListOfTags)
      {
        ValidateLeftJustifiedText(line);

        for (var tagIndex = 0; tagIndex < line.Count; tagIndex++)
        {
          // A line whose first tag is a closing tag stops validation of that line and of all
          // remaining lines, and the reported value is always 1.
          if (tagIndex == 0 && !line[tagIndex].Open)
          {
            AddSimpleValidationMessage(string.Format(ValidationMessages.LabelTemplateCannotStartLineWithClosingTag, tagIndex + 1));
            return;
          }

          ValidateTagInContext(tagIndex, line);
        }
      }
    }
  }

  /// <summary>
  /// One parsed tag: its recognised type, or None, and whether it opens or closes.
  /// </summary>
  public class LabelTemplateTag
  {
    public LabelTemplateTagType Type { get; set; }
    public bool Open { get; set; }

    public LabelTemplateTag()
	{
	}
  }
}
