using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Syrator.Gift.Givex.GivexSoapApi {
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="https://gapi.givex.com/1.0/types_trans")]
    public class CWSUpdateAccount : object, INotifyPropertyChanged {
        
        private Identification idField;
        
        private string customerLoginField;
        
        private string customerNewLoginField;
        
        private string customerPasswordField;
        
        private string customerTitleField;
        
        private string customerFirstNameField;
        
        private string customerMiddleNameField;
        
        private string customerLastNameField;
        
        private string customerGenderField;
        
        private System.DateTime customerBirthdateField;
        
        private string customerAddressField;
        
        private string customerCityField;
        
        private string customerProvinceField;
        
        private string customerCountyField;
        
        private string customerCountryField;
        
        private string customerPostalCodeField;
        
        private string customerEmailField;
        
        private string customerPhoneField;
        
        private decimal customerDiscountField;
        
        private bool promotionOptInField;
        
        private string customerMobileField;
        
        private string customerCompanyField;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public Identification id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                this.RaisePropertyChanged("id");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string customerLogin {
            get {
                return this.customerLoginField;
            }
            set {
                this.customerLoginField = value;
                this.RaisePropertyChanged("customerLogin");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string customerNewLogin {
            get {
                return this.customerNewLoginField;
            }
            set {
                this.customerNewLoginField = value;
                this.RaisePropertyChanged("customerNewLogin");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string customerPassword {
            get {
                return this.customerPasswordField;
            }
            set {
                this.customerPasswordField = value;
                this.RaisePropertyChanged("customerPassword");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string customerTitle {
            get {
                return this.customerTitleField;
            }
            set {
                this.customerTitleField = value;
                this.RaisePropertyChanged("customerTitle");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string customerFirstName {
            get {
                return this.customerFirstNameField;
            }
            set {
                this.customerFirstNameField = value;
                this.RaisePropertyChanged("customerFirstName");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public string customerMiddleName {
            get {
                return this.customerMiddleNameField;
            }
            set {
                this.customerMiddleNameField = value;
                this.RaisePropertyChanged("customerMiddleName");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public string customerLastName {
            get {
                return this.customerLastNameField;
            }
            set {
                this.customerLastNameField = value;
                this.RaisePropertyChanged("customerLastName");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string customerGender {
            get {
                return this.customerGenderField;
            }
            set {
                this.customerGenderField = value;
                this.RaisePropertyChanged("customerGender");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=9)]
        public System.DateTime customerBirthdate {
            get {
                return this.customerBirthdateField;
            }
            set {
                this.customerBirthdateField = value;
                this.RaisePropertyChanged("customerBirthdate");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public string customerAddress {
            get {
                return this.customerAddressField;
            }
            set {
                this.customerAddressField = value;
                this.RaisePropertyChanged("customerAddress");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public string customerCity {
            get {
                return this.customerCityField;
            }
            set {
                this.customerCityField = value;
                this.RaisePropertyChanged("customerCity");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        public string customerProvince {
            get {
                return this.customerProvinceField;
            }
            set {
                this.customerProvinceField = value;
                this.RaisePropertyChanged("customerProvince");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public string customerCounty {
            get {
                return this.customerCountyField;
            }
            set {
                this.customerCountyField = value;
                this.RaisePropertyChanged("customerCounty");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public string customerCountry {
            get {
                return this.customerCountryField;
            }
            set {
                this.customerCountryField = value;
                this.RaisePropertyChanged("customerCountry");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public string customerPostalCode {
            get {
                return this.customerPostalCodeField;
            }
            set {
                this.customerPostalCodeField = value;
                this.RaisePropertyChanged("customerPostalCode");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public string customerEmail {
            get {
                return this.customerEmailField;
            }
            set {
                this.customerEmailField = value;
                this.RaisePropertyChanged("customerEmail");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public string customerPhone {
            get {
                return this.customerPhoneField;
            }
            set {
                this.customerPhoneField = value;
                this.RaisePropertyChanged("customerPhone");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public decimal customerDiscount {
            get {
                return this.customerDiscountField;
            }
            set {
                this.customerDiscountField = value;
                this.RaisePropertyChanged("customerDiscount");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
        public bool promotionOptIn {
            get {
                return this.promotionOptInField;
            }
            set {
                this.promotionOptInField = value;
                this.RaisePropertyChanged("promotionOptIn");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public string customerMobile {
            get {
                return this.customerMobileField;
            }
            set {
                this.customerMobileField = value;
                this.RaisePropertyChanged("customerMobile");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
        public string customerCompany {
            get {
                return this.customerCompanyField;
            }
            set {
                this.customerCompanyField = value;
                this.RaisePropertyChanged("customerCompany");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
