/*
 * Defines an abstract base for GL export account settings: four nullable strings (class, credit
 * account, debit account, memo) and an account type fixed when a subclass is constructed. The
 * attributes register the nine concrete account kinds so they can be serialized through the base
 * type. Read and Write extend the base stream format by appending the four strings in one fixed
 * order.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    /// <summary>
    /// Each concrete account kind is listed twice, once as a KnownType for data contract
    /// serialization and once under SerializeDerived.
    /// </summary>
    [DataContract]
    [KnownType(typeof(RevenueCenterGLExportAccount))]
    [KnownType(typeof(TenderGLExportAccount))]
    [KnownType(typeof(TenderForECommerceGLExportAccount))]
    [KnownType(typeof(TaxGLExportAccount))]
    [KnownType(typeof(DiscountGLExportAccount))]
    [KnownType(typeof(SurchargeGLExportAccount))]
    [KnownType(typeof(PromotionGLExportAccount))]
    [KnownType(typeof(OtherAccountGLExportAccount))]
    [KnownType(typeof(PettyAccountGLExportAccount))]
    [SerializeDerived(typeof(RevenueCenterGLExportAccount))]
    [SerializeDerived(typeof(TenderGLExportAccount))]
    [SerializeDerived(typeof(TenderForECommerceGLExportAccount))]
    [SerializeDerived(typeof(TaxGLExportAccount))]
    [SerializeDerived(typeof(DiscountGLExportAccount))]
    [SerializeDerived(typeof(SurchargeGLExportAccount))]
    [SerializeDerived(typeof(PromotionGLExportAccount))]
    [SerializeDerived(typeof(OtherAccountGLExportAccount))]
    [SerializeDerived(typeof(PettyAccountGLExportAccount))]
    public abstract class GLExportAccount : NamedSettingsObject
    {
        /// <summary>
        /// Each subclass passes its own kind here, and because _type is readonly it cannot change
        /// afterwards.
        /// </summary>
        protected GLExportAccount(GLExportAccountType type)
        {
            _type = type;
        }

        #region Overrides of NamedSettingsObject

        /// <summary>
        /// Fields must be read in exactly the order Write emits them, base data first and then
        /// class, credit, debit and memo; reordering either method would put stored values into the
        /// wrong fields.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _class = reader.ReadStringNull();
            _creditAccount = reader.ReadStringNull();
            _debitAccount = reader.ReadStringNull();
            _memo = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_class);
            writer.WriteStringNull(_creditAccount);
            writer.WriteStringNull(_debitAccount);
            writer.WriteStringNull(_memo);
        }

        #endregion

        [SerializeNull]
        private string _class;

        [SerializeNull]
        private string _creditAccount;

        [SerializeNull]
        private string _debitAccount;

        [SerializeNull]
        private string _memo;

        /// <summary>
        /// Write does not emit _type, so Read leaves it alone and it comes from the concrete
        /// subclass's constructor.
        /// </summary>
        [DataMember]
        internal readonly GLExportAccountType _type;

        [DataMember]
        public string Class
        {
            get => _class;
            set => SetProperty(ref _class, value, "Class");
        }

        [DataMember]
        public string CreditAccount
        {
            get => _creditAccount;
            set => SetProperty(ref _creditAccount, value, "CreditAccount");
        }

        [DataMember]
        public string DebitAccount
        {
            get => _debitAccount;
            set => SetProperty(ref _debitAccount, value, "DebitAccount");
        }

        [DataMember]
        public string Memo
        {
            get => _memo;
            set => SetProperty(ref _memo, value, "Memo");
        }

        /// <summary>
        /// Carries no DataMember itself; data contract serialization gets the kind through the
        /// _type field.
        /// </summary>
        public GLExportAccountType Type => _type;
    }
}
