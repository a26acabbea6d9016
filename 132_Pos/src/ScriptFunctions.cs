/*
 * Script functions are named settings objects holding a nullable script body, gathered in an
 * int-keyed dictionary. Each function extends the base layout by appending Body after the base
 * fields, in binary and in XML. The dictionary writes a count followed by key and object pairs.
 * While reading XML, bodies are rewritten so that NameParty calls with no argument gain an empty
 * string argument.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [Serializable]
    public class ScriptFunction : SettingsObjectBase
    {
        #region Public Properties

        [SerializeNull]
        public string Body { get; set; }

        #endregion

        #region Binary Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Body must be read after every base field, in the same order Write emits them, or the
            // binary stream misaligns.
            Body = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(Body);
        }

        #endregion

        #region Xml Serialization

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // ReSharper disable once PossibleNullReferenceException
            Body = reader.ReadString("Body", Body);

            // Skipped for null or empty bodies. Example: a body containing Functions.NameParty()
            // becomes Functions.NameParty(""), while calls that already pass an argument are left
            // as they are.
            if(!string.IsNullOrEmpty(Body))
            {
                Body = Body.Replace("Functions.NameParty()", "Functions.NameParty(\"\")");
            }
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("Body", Body);
        }

        #endregion

    }


    [Serializable]
    // ReSharper disable once TypeParameterCanBeVariant
    [XmlSerializeKey("Id")]
    public class ScriptFunctions : Dictionary<int, ScriptFunction>, ISerialize, IXmlSerialize
    {
        public ScriptFunctions()
        {

        }

        public ScriptFunctions(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        #region ISerialize Members

        /// <summary>
        /// As in RefundReasons, keys are read from the stream rather than taken from each
        /// function's Id.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ScriptFunction>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var pair in this)
            {
                writer.WriteInt32(pair.Key);
                writer.WriteObject(pair.Value);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // XML keys come from each function's Id.
            reader.ReadObjectDictionaryItems("ScriptFunction", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("ScriptFunction", this);
        }

        #endregion
    }
}
