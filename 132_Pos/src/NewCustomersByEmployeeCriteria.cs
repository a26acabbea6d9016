/*
 * Report criteria that extends ReportCriteriaBase with one flag, ExcludeEmployeeOrders, and
 * carries it through both the binary and the XML reader and writer overrides.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class NewCustomersByEmployeeCriteria : ReportCriteriaBase
    {
        #region Public Properties

        public bool ExcludeEmployeeOrders { get; set; }

        #endregion

        #region Constructor

        public NewCustomersByEmployeeCriteria()
        {
            ExcludeEmployeeOrders = false;
        }

        #endregion

        #region Read/Write/Clone

        /// <summary>
        /// Binary reads must mirror Write: base fields first, then this one boolean; changing the
        /// order on one side only shifts every later value read.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            ExcludeEmployeeOrders = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(this.ExcludeEmployeeOrders);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The XML form stores the flag under its property name, the same name Write uses.
            ExcludeEmployeeOrders = reader.ReadBoolean("ExcludeEmployeeOrders", ExcludeEmployeeOrders);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("ExcludeEmployeeOrders", ExcludeEmployeeOrders);
        }

        #endregion
    }
}
