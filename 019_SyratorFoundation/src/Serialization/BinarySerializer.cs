/*
 * Helpers that round-trip ISerialize objects through writers and readers from BufferManager. Clone
 * writes the instance and then reads a fresh T back from that buffer. WriteObject copies only the
 * first Length bytes of the writer's buffer into a new array. Clone and WriteObject return null
 * for null input; ReadObject has no null check.
 */
using System;
using Syrator.Xml;
using Microsoft.Win32.SafeHandles;

namespace Syrator.Foundation.Serialization
{
    /// <summary>
    /// Binary serialization, used to serialize objects to and from a raw byte stream (the "reader" and "writer").
    /// </summary>

    public static class BinarySerializer
    {
        public static T Clone<T>(T instance) where T : class, ISerialize, new()
        {
            if (instance == null)
            {
                return null;
            }
            var writer = BufferManager.AcquireWriter();
            writer.WriteObject(instance);
            return BufferManager.AcquireReader(writer.Buffer, writer.Length).ReadObject<T>();
        }

        public static T ReadObject<T>(byte[] data) where T : ISerialize, new()
        {
            // The whole array is treated as the serialized input.
            return BufferManager.AcquireReader(data, data.Length).ReadObject<T>();
        }

        public static byte[] WriteObject(ISerialize value)
        {
            if (value == null)
            {
                return null;
            }

            var writer = BufferManager.AcquireWriter();
            writer.WriteObject(value);

            var data = new byte[writer.Length];
            // Copying exactly writer.Length bytes keeps any unused capacity of the buffer out of
            // the result.
            Array.Copy(writer.Buffer, data, writer.Length);
            return data;
        }

    }

}
