/*
 * Describes a report viewer panel control with a parameter string, a list of parameter strings and
 * a viewer kind. The constructor makes a 250 by 250 panel of the DeveloperExpress kind. The binary
 * form appends three things after the base panel fields: the list as a count followed by its
 * strings, then the nullable parameter string, then the kind as an int. XML skips the two fields
 * and the kind.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class PanelReportViewer : PanelControl
    {
        public enum ReportViewerType
        {
            Microsoft,
            DeveloperExpress
        }

        [SerializeNull, XmlSerializeIgnore] private string _parameters;

        [XmlSerializeIgnore] private List<string> _parametersList = new List<string>();

        public string Parameters
        {
            get => _parameters;
            set => _parameters = value;
        }

        [TypingIgnore, XmlSerializeIgnore]
        public ReportViewerType ReportType { get; set; }

        public PanelReportViewer()
            : base(PanelControlType.ReportViewer)
        {
            ReportType = ReportViewerType.DeveloperExpress;
            Width = 250;
            Height = 250;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            var count = reader.ReadInt32();
            // The list is rebuilt with the stored count as its capacity, replacing whatever it
            // held before.
            _parametersList = new List<string>(count);
            for(var i = 0; i < count; ++i)
            {
                var str = reader.ReadString();
                _parametersList.Add(str);
            }

            _parameters = reader.ReadStringNull();
            // The kind is stored as its integer value, so reordering ReportViewerType members
            // would change what saved data reads back as.
            ReportType = (ReportViewerType)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_parametersList.Count);
            foreach(var str in _parametersList)
            {
                writer.WriteString(str);
            }

            writer.WriteStringNull(_parameters);
            writer.WriteInt32((int)ReportType);
        }
    }
}
