/*
 * An abstract base class that turns order-display commands into byte frames and passes them to a
 * transport supplied by a derived class. Most commands build STX, a one-byte command code, ASCII
 * text fields separated by a colon, then ETX. They go through SendData(byte[]), which skips data
 * that ArrayHelper.IsNullOrEmpty reports as null or empty and calls the abstract SendData(data,
 * now) with now set to true. Derived classes can stage bytes with WriteToBuffer, and SendBuffer
 * sends everything staged so far in one call. A lock guards that shared buffer, and Dispose
 * releases it.
 */
namespace Hardware.OrderConfirmationDisplay.Delphi
{
    using System.Collections.Generic;
    using System;
    using System.IO;
    using System.Text;
    using Syrator;
    using Microsoft.Extensions.Logging;

    public abstract class DelphiOrderConfirmationCore : IDisposable
    {
        protected ILogger Logger { get; }
        /// <summary>
        /// Put in front of every LogDiagnostic line as "name - message"; while it is unset the line
        /// starts with " - ".
        /// </summary>
        protected string DiagnosticName { get; set; }

        #region Messages
        /// <summary>
        /// Used as the argument byte after command 0x18; OpenStore sends the same command with 0x10
        /// instead.
        /// </summary>
        protected const byte CloseStoreIndicator = 0x20;
        protected const byte Delimiter = 0x3A;
        /// <summary>
        /// GetBytes removes this text from every field, so a field value can never add an extra
        /// field separator to a frame.
        /// </summary>
        protected const string DelimiterText = ":";
        protected const byte STX = 0x02;
        protected const byte ETX = 0x03;
        #endregion

        /// <summary>
        /// Guards both the writes to _dataBuffer and the swap to a new stream, so a write can never
        /// land in a stream that SendBuffer has already copied and disposed.
        /// </summary>
        private readonly object _dataBufferLock = new object();
        private MemoryStream _dataBuffer;

        protected DelphiOrderConfirmationCore(ILogger logger)
        {
            Logger = logger;
            _dataBuffer = new MemoryStream();
        }

        protected void LogDiagnostic(string message)
        {
            Logger.LogDebug($"{DiagnosticName} - {message}");
        }

        public void SendData(byte[] data)
        {
            // The one-argument overload always passes now as true, so queuing or buffering is left
            // to whatever the derived two-argument overload does with that flag.
            if (!ArrayHelper.IsNullOrEmpty(data))
            {
                SendData(data, true);
            }
        }

        #region Messages
        public void CancelOrder()
        {
            // This is only the list's starting capacity, not a size limit; a longer description
            // makes the list grow.
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x16);
            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void ClearOrder()
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x24);
            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void CloseStore()
        {
            var message = new byte[]
            {
                 STX,
                 0x18,
                 CloseStoreIndicator,
                 ETX
            };

            SendData(message);
        }

        public void DeleteItem(int itemCode)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x17);
            // The number is written as decimal text, so itemCode -5 goes out as the bytes '-' '5'
            // and 120 as '1' '2' '0'.
            message.AddRange(GetBytes(itemCode.ToString()));
            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void DeleteModifier(int itemCode, int modifierCode)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x10);
            message.AddRange(GetBytes(itemCode.ToString()));
            message.Add(Delimiter);
            message.AddRange(GetBytes(modifierCode.ToString()));
            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void DisplayMessage(string message, int durationSeconds)
        {
            const int maxDataSize = 1024;

            var data = new List<byte>(maxDataSize);

            data.Add(STX);
            data.Add(0x28);
            // The duration comes before the text. For example, DisplayMessage("Hi: there", 5)
            // sends STX 0x28 "5:Hi there" ETX, because GetBytes strips the colon from the text.
            data.AddRange(GetBytes(durationSeconds.ToString()));
            data.Add(Delimiter);
            data.AddRange(GetBytes(message));
            data.Add(ETX);

            SendData(data.ToArray());
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Nothing is released when disposing is false. After disposal the buffer is null, so
        /// WriteToBuffer and SendBuffer can no longer be used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dataBuffer.Dispose();
                _dataBuffer = null;
            }
        }

        public void EndOrder()
        {
            const int maxDataSize = 1024;

            var data = new List<byte>(maxDataSize);

            data.Add(STX);
            data.Add(0x15);
            data.Add(ETX);

            SendData(data.ToArray());
        }

        public void Enquiry()
        {
            const int maxDataSize = 1024;

            var data = new List<byte>(maxDataSize);

            // Unlike the other commands, this is one bare byte with no STX/ETX framing.
            data.Add(5);

            SendData(data.ToArray());
        }

        /// <summary>
        /// A null or empty string gives no bytes, which leaves an empty field between two
        /// delimiters. Encoding.ASCII turns non-ASCII characters into '?', so "Café" becomes
        /// "Caf?".
        /// </summary>
        private byte[] GetBytes(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new byte[0];
            }
            else
            {
                var input = text.Replace(DelimiterText, null);

                return Encoding.ASCII.GetBytes(input);
            }
        }

        public string GetStatus(int requestId)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x86);
            message.Add(0x01);
            message.Add(ETX);

            SendData(message.ToArray());

            return string.Empty;
        }

        public void NewOrder()
        {
            const int maxDataSize = 1024;

            var data = new List<byte>(maxDataSize);

            data.Add(STX);
            data.Add(0x19);
            data.Add(ETX);

            SendData(data.ToArray());
        }

        public void OpenStore()
        {
            // The capacity matches the exact four bytes of this frame.
            const int maxDataSize = 4;

            var data = new List<byte>(maxDataSize);

            data.Add(STX);
            data.Add(0x18);
            data.Add(0x10);
            data.Add(ETX);

            SendData(data.ToArray());
        }

        public void OrderDiscount(string description, decimal amount, int discountCode)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x14);

            // The discount fields go out as description:amount:code. For example, ("Coupon", 1.5m,
            // 7) becomes "Coupon:1.50:7".
            message.AddRange(GetBytes(description));
            message.Add(Delimiter);

            // "F2" always writes two decimals using the current culture, so 3.5 becomes "3.50", or
            // "3,50" in a culture that uses a comma as the decimal separator.
            message.AddRange(GetBytes(amount.ToString("F2")));
            message.Add(Delimiter);

            message.AddRange(GetBytes(discountCode.ToString()));

            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void OrderItem(int quantity, string description, decimal price, int itemCode, int sort)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            // The fields go out as quantity:description:price:itemCode:sort. For example,
            // OrderItem(2, "Burger", 4.5m, 101, 1) gives STX 0x11 "2:Burger:4.50:101:1" ETX.
            message.Add(0x11);

            message.AddRange(GetBytes(quantity.ToString()));
            message.Add(Delimiter);

            message.AddRange(GetBytes(description));
            message.Add(Delimiter);

            message.AddRange(GetBytes(price.ToString("F2")));
            message.Add(Delimiter);

            message.AddRange(GetBytes(itemCode.ToString()));
            message.Add(Delimiter);

            message.AddRange(GetBytes(sort.ToString()));

            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void OrderItemModifier(int quantity, string description, decimal price, int itemCode, int modifierCode, int sort)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            // Same layout as OrderItem, with modifierCode placed between itemCode and sort.
            message.Add(0x12);

            message.AddRange(GetBytes(quantity.ToString()));
            message.Add(Delimiter);

            message.AddRange(GetBytes(description));
            message.Add(Delimiter);

            message.AddRange(GetBytes(price.ToString("F2")));
            message.Add(Delimiter);

            message.AddRange(GetBytes(itemCode.ToString()));
            message.Add(Delimiter);

            message.AddRange(GetBytes(modifierCode.ToString()));
            message.Add(Delimiter);

            message.AddRange(GetBytes(sort.ToString()));

            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void OrderTotal(decimal subtotal, decimal tax, decimal total, decimal discounts)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            // The four amounts always go out in the order subtotal, tax, total, discounts, each
            // with two decimals.
            message.Add(0x23);

            message.AddRange(GetBytes(subtotal.ToString("F2")));
            message.Add(Delimiter);

            message.AddRange(GetBytes(tax.ToString("F2")));
            message.Add(Delimiter);

            message.AddRange(GetBytes(total.ToString("F2")));
            message.Add(Delimiter);

            message.AddRange(GetBytes(discounts.ToString("F2")));

            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void SetDateTime(DateTime time)
        {
            const int maxDataSize = 1024;

            var message = new List<byte>(maxDataSize);

            message.Add(STX);
            message.Add(0x85);

            // GetBytes strips the colons from the time part, so HH:mm:ss goes out as HHmmss. The
            // "/" in a custom format is replaced by the current culture's date separator.
            message.AddRange(GetBytes(time.ToString("MM/dd/yyyy HH:mm:ss")));

            message.Add(ETX);

            SendData(message.ToArray());
        }

        public void Suspend(string message)
        {
            const int maxDataSize = 1024;

            var data = new List<byte>(maxDataSize);

            data.Add(STX);
            data.Add(0x29);

            // Any colons in the suspend text are removed before it is sent.
            data.AddRange(GetBytes(message));

            data.Add(ETX);

            SendData(data.ToArray());
        }

        /// <summary>
        /// Derived classes supply the connection lifecycle; the base class never calls these
        /// members itself.
        /// </summary>
        public abstract bool Close();

        public abstract void Initialize(Syrator.Hardware.OrderConfirmationDisplaySettings settings);

        public abstract bool IsInitialized();

        public abstract void Open();

        /// <summary>
        /// The buffer is copied and swapped for a fresh stream inside the lock, and sending happens
        /// outside it, so WriteToBuffer calls are not held up during transmission. An empty buffer
        /// still sends a zero-length array, because the call goes straight to the two-argument
        /// overload and skips the empty check.
        /// </summary>
        public void SendBuffer()
        {
            LogDiagnostic($"Sending buffer of {_dataBuffer.Length} length");

            byte[] bufferData;

            lock (_dataBufferLock)
            {
                bufferData = _dataBuffer.ToArray();

                // It is safe to dispose here because ToArray has already copied the bytes into
                // bufferData.
                _dataBuffer.Dispose();

                _dataBuffer = new MemoryStream();
            }

            SendData(bufferData, now: true);
        }

        /// <summary>
        /// The base class only ever passes true for now; what a false value means is decided by the
        /// derived implementation.
        /// </summary>
        public abstract void SendData(byte[] data, bool now);

        /// <summary>
        /// Bytes pile up in call order until the next SendBuffer sends them all as one array.
        /// </summary>
        protected void WriteToBuffer(byte[] data)
        {
            lock (_dataBufferLock)
            {
                _dataBuffer.Write(data, 0, data.Length);
            }
        }
        #endregion
    }
}
