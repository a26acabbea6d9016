/*
 * Holds an ordered list of button actions, each a ButtonBehavior plus that action's own parameter
 * string, and stores it as ExecuteMacroRecord elements inside ExecuteMacroRecords. FromXml keeps
 * document order and silently skips any record whose behavior does not parse. ExecuteMacroRecord
 * ties its two values together: setting the behavior discards the parameter string, so the
 * parameters must be assigned after the behavior.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class ExecuteMacroParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "ExecuteMacro";

        private const string ExecuteMacroRecordElement = "ExecuteMacroRecord";
        private const string ExecuteMacroRecordsElement = "ExecuteMacroRecords";
        private const string ButtonBehaviorAttribute = "ButtonBehavior";
        private const string ParametersAttribute = "Parameters";

        public List<ExecuteMacroRecord> Records { get; set; }

        public ExecuteMacroParameters()
        {
            // initialize
            Records = new List<ExecuteMacroRecord>();
        }

        public static ExecuteMacroParameters FromXml(string xml)
        {
            var parameters = new ExecuteMacroParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);

                foreach (var recordElement in doc.Element(ElementName)
                    .Element(ExecuteMacroRecordsElement).Descendants(ExecuteMacroRecordElement))
                {
                    ButtonBehavior behaviorType;
                    // TryParse ignores case and returns false for a missing attribute. It also
                    // accepts numeric strings such as 3, even ones that match no named member.
                    bool couldParse = Enum.TryParse((string)recordElement.Attribute(ButtonBehaviorAttribute), true,
                        out behaviorType);
                    if (couldParse)
                    {
                        // ButtonBehavior is set before ButtonParameters in this initializer. If
                        // the order were reversed, the behavior setter would wipe the parameters
                        // just read.
                        var record = new ExecuteMacroRecord
                        {
                            ButtonBehavior = behaviorType,
                            ButtonParameters = (string)recordElement.Attribute(ParametersAttribute)
                        };
                        parameters.Records.Add(record);
                    }
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);

            var recordsElement = new XElement(ExecuteMacroRecordsElement);
            element.Add(recordsElement);

            foreach (var record in Records)
            {
                var recordElement = new XElement(ExecuteMacroRecordElement);
                recordElement.Add(new XAttribute(ButtonBehaviorAttribute, record.ButtonBehavior));
                // Null parameters are written as an empty string, so a record read back holds an
                // empty string where it had null. XAttribute escapes any markup in the value, and
                // reading unescapes it.
                recordElement.Add(new XAttribute(ParametersAttribute, string.IsNullOrEmpty(record.ButtonParameters)
                    ? string.Empty
                    : record.ButtonParameters));

                recordsElement.Add(recordElement);
            }
            
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }

    [Serializable]
    public class ExecuteMacroRecord
    {
        private ButtonBehavior _buttonBehavior;

        public ButtonBehavior ButtonBehavior
        {
            get { return _buttonBehavior; }
            // Any assignment, even of the same value, sets ButtonParameters to null.
            set
            {
                _buttonBehavior = value;
                ButtonParameters = null;
            }
        }

        public string ButtonParameters { get; set; }
    }
}
