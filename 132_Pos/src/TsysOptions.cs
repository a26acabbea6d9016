using System;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// Encapsulates TSYS specific configuration options.
    /// </summary>
    [Serializable]
    public class TsysOptions : ProcessorOptions {
        /// <summary>
        /// Retrieve or assign the device ID used to process requests.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Retrieve or assign the device ID used to process e-commerce requests.
        /// </summary>
        [SerializeNull] public string ECommerceDeviceId { get; set; }

        /// <summary>
        /// Retrieve or assign the transaction key used to process requests.
        /// </summary>
        public string TransactionKey { get; set; }

        #region ISerializable Members
        /// <summary>
        /// The base fields come first, so this order must mirror Write; the device ID uses
        /// ReadString rather than ReadStringNull, so it must match the non-null WriteString below.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            this.DeviceId = reader.ReadString();
            this.ECommerceDeviceId = reader.ReadStringNull();
            // The key is stored only as encrypted bytes and decrypted on load; Read and Write must
            // use the same Encryptor so the bytes round-trip.
            byte[] temp = reader.ReadByteArray();
            this.TransactionKey = Encryptor.Decrypt(temp);
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteString(this.DeviceId);
            writer.WriteStringNull(this.ECommerceDeviceId);
            writer.WriteByteArray(Encryptor.Encrypt(this.TransactionKey));
        }
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// The XML form also calls the base first and keeps the key encrypted, so the plain key
        /// never appears as text.
        /// </summary>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            this.DeviceId = reader.ReadString("DeviceId", this.DeviceId);
            this.ECommerceDeviceId = reader.ReadString("ECommerceDeviceId", this.ECommerceDeviceId);
            // A missing TransactionKey element yields null, which is passed straight to Decrypt
            // rather than keeping the current key.
            byte[] temp = reader.ReadByteArray("TransactionKey", null);
            this.TransactionKey = Encryptor.Decrypt(temp);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteString("DeviceId", this.DeviceId);
            writer.WriteString("ECommerceDeviceId", this.ECommerceDeviceId);
            writer.WriteByteArray("TransactionKey", Encryptor.Encrypt(this.TransactionKey));
        }
        #endregion
    }
}
