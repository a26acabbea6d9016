/*
 * Holds the configuration of one lane on top of the named settings base. It covers order-number
 * bounds, a lane number and size limit, a prefix, several optional image ids, a default
 * destination, and flags for what happens when an order is tendered or closed. Every member has a
 * backing field changed through SetProperty. The binary Read/Write pair moves them in one fixed
 * order after the base fields, and the optional ids are int? values that go through the nullable
 * Int32 calls on both sides.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Lane : NamedSettingsObject
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowDuplicateNames
        {
            get
            {
                return _allowDuplicateNames;
            }
            set
            {
                SetProperty(ref _allowDuplicateNames, value, "AllowDuplicateNames");
            }
        }
        private bool _allowDuplicateNames;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CloseOrderOnTender
        {
            get
            {
                return _closeOrderOnTender;
            }
            set
            {
                SetProperty(ref _closeOrderOnTender, value, "CloseOrderOnTender");
            }
        }
        private bool _closeOrderOnTender;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? DefaultDestinationId
        {
            get
            {
                return _defaultDestinationId;
            }
            set
            {
                SetProperty(ref _defaultDestinationId, value, "DefaultDestinationId");
            }
        }
        private int? _defaultDestinationId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? DeliveryImageId
        {
            get
            {
                return _deliveryImageId;
            }
            set
            {
                SetProperty(ref _deliveryImageId, value, "DeliveryImageId");
            }
        }
        private int? _deliveryImageId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ElectronicReceiptOnClose
        {
            get
            {
                return _electronicReceiptOnClose;
            }
            set
            {
                SetProperty(ref _electronicReceiptOnClose, value, "ElectronicReceiptOnClose");
            }
        }
        private bool _electronicReceiptOnClose;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ImageId
        {
            get
            {
                return _imageId;
            }
            set
            {
                SetProperty(ref _imageId, value, "ImageId");
            }
        }
        private int? _imageId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumOrderNumber
        {
            get
            {
                return _maximumOrderNumber;
            }
            set
            {
                SetProperty(ref _maximumOrderNumber, value, "MaximumOrderNumber");
            }
        }
        private int _maximumOrderNumber;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short MaximumSize
        {
            get
            {
                return _maximumSize;
            }
            set
            {
                SetProperty(ref _maximumSize, value, "MaximumSize");
            }
        }
        private short _maximumSize;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinimumOrderNumber
        {
            get
            {
                return _minimumOrderNumber;
            }
            set
            {
                SetProperty(ref _minimumOrderNumber, value, "MinimumOrderNumber");
            }
        }
        private int _minimumOrderNumber;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short Number
        {
            get
            {
                return _number;
            }
            set
            {
                SetProperty(ref _number, value, "Number");
            }
        }
        private short _number;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? OnlineOrderImageId
        {
            get
            {
                return _onlineOrderImageId;
            }
            set
            {
                SetProperty(ref _onlineOrderImageId, value, "OnlineOrderImageId");
            }
        }
        private int? _onlineOrderImageId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? PhoneInImageId
        {
            get
            {
                return _phoneInImageId;
            }
            set
            {
                SetProperty(ref _phoneInImageId, value, "PhoneInImageId");
            }
        }
        private int? _phoneInImageId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? PortalMobileImageId
        {
            get
            {
                return _portalMobileImageId;
            }
            set
            {
                SetProperty(ref _portalMobileImageId, value, "PortalMobileImageId");
            }
        }
        private int? _portalMobileImageId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Prefix
        {
            get
            {
                return _prefix;
            }
            set
            {
                SetProperty(ref _prefix, value, "Prefix");
            }
        }
        /// <summary>
        /// Marked SerializeNull and moved with the nullable string calls. It is the only string in
        /// the lane.
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        private string _prefix;
        /// <summary>
        /// Declared before PrintReceiptOnClose, yet the stream carries print first and prompt
        /// second. The order in Read and Write is what counts, not the declaration order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PromptReceiptOnClose
        {
            get
            {
                return _promptReceiptOnClose;
            }
            set
            {
                SetProperty(ref _promptReceiptOnClose, value, "PromptReceiptOnClose");
            }
        }
        private bool _promptReceiptOnClose;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PrintReceiptOnClose
        {
            get
            {
                return _printReceiptOnClose;
            }
            set
            {
                SetProperty(ref _printReceiptOnClose, value, "PrintReceiptOnClose");
            }
        }
        private bool _printReceiptOnClose;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowChangeDueOnClose
        {
            get
            {
                return _showChangeDueOnClose;
            }
            set
            {
                SetProperty(ref _showChangeDueOnClose, value, "ShowChangeDueOnClose");
            }
        }
        private bool _showChangeDueOnClose;
        /// <summary>
        /// Fills the backing fields directly in the Write order, so no setter or SetProperty runs
        /// during a load. Each call consumes the width Write produced: boolean, nullable Int32,
        /// Int32 or Int16.
        /// </summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _allowDuplicateNames = reader.ReadBoolean();
            _closeOrderOnTender = reader.ReadBoolean();
            _defaultDestinationId = reader.ReadInt32Null();
            _deliveryImageId = reader.ReadInt32Null();
            _electronicReceiptOnClose = reader.ReadBoolean();
            _imageId = reader.ReadInt32Null();
            // Maximum is read before minimum, matching Write. Both are Int32, so swapping the two
            // reads would silently exchange the bounds rather than fail.
            _maximumOrderNumber = reader.ReadInt32();
            _maximumSize = reader.ReadInt16();
            _minimumOrderNumber = reader.ReadInt32();
            // Number is a 16-bit read placed right after the 32-bit minimum, so the two 16-bit
            // values are not adjacent in the stream.
            _number = reader.ReadInt16();
            _onlineOrderImageId = reader.ReadInt32Null();
            _phoneInImageId = reader.ReadInt32Null();
            _portalMobileImageId = reader.ReadInt32Null();
            _prefix = reader.ReadStringNull();
            // Print comes before prompt, mirroring Write. Both are booleans, so a swap would go
            // unnoticed at read time and flip the two settings.
            _printReceiptOnClose = reader.ReadBoolean();
            _promptReceiptOnClose = reader.ReadBoolean();
            _showChangeDueOnClose = reader.ReadBoolean();
        }

        /// <summary>
        /// Mirrors Read value for value. Any change to one method must be made to the other at the
        /// same position.
        /// </summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_allowDuplicateNames);
            writer.WriteBoolean(_closeOrderOnTender);
            writer.WriteInt32Null(_defaultDestinationId);
            writer.WriteInt32Null(_deliveryImageId);
            writer.WriteBoolean(_electronicReceiptOnClose);
            writer.WriteInt32Null(_imageId);
            writer.WriteInt32(_maximumOrderNumber);
            writer.WriteInt16(_maximumSize);
            writer.WriteInt32(_minimumOrderNumber);
            writer.WriteInt16(_number);
            writer.WriteInt32Null(_onlineOrderImageId);
            writer.WriteInt32Null(_phoneInImageId);
            writer.WriteInt32Null(_portalMobileImageId);
            writer.WriteStringNull(_prefix);
            writer.WriteBoolean(_printReceiptOnClose);
            writer.WriteBoolean(_promptReceiptOnClose);
            writer.WriteBoolean(_showChangeDueOnClose);
        }
    }
}
