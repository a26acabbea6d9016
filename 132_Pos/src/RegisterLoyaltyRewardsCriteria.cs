/*
 * Report criteria that adds a customer id to ReportCriteriaBase and writes it after the base
 * fields in binary and XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class RegisterLoyaltyRewardsCriteria : ReportCriteriaBase
    {
        #region Public Properties

        /// <summary>
        ///     CustomerId
        /// </summary>
        public Guid CustomerId { get; set; }

        #endregion

        #region Constructor

        public RegisterLoyaltyRewardsCriteria()
        {
        }

        #endregion

        #region Read/Write/Clone

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The Guid is read immediately after the base fields, matching the position Write
            // gives it.
            CustomerId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid(CustomerId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The XML form keys the value by the name CustomerId, the same name Write uses.
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid("CustomerId", CustomerId);
        }

        #endregion
    }
}
