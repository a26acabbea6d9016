/*
 * Declares the XML shapes for a login response and a configuration response, and builds a fully
 * populated configuration from fixed values. GetConfigResponse nests LoginInfo (a list of Prompt
 * screens), SearchOptions (which wraps Options and its Option list), the Configurations flags and
 * SplitOptions. Each [XmlElement] list serializes as repeated elements placed directly under its
 * parent, with no wrapper element. The flag constructors of LoginResponse and GetConfigResponse
 * assign literal values to inherited and own members, while the parameterless constructors leave
 * everything for XmlSerializer to fill when reading. Each cls class holds one response under a
 * property named like the response type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "LoginResponse")]
    public class LoginResponse : APIResponseBaseClass
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when
        /// deserializing. This one leaves every member unset.
        /// </summary>
        public LoginResponse()
            : base()
        { }
        /// <summary>
        /// The body runs after base(true), so these fixed POSID, APPID, CCTID, ResponseCode and
        /// ResponseText values replace anything the base constructor put in the same members.
        /// </summary>
        public LoginResponse(bool IsTrainingMode) : base(true)
        {
            POSID = "01";
            APPID = "04";
            CCTID = "06";
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
    }

    /// <summary>
    /// Carries no serializer attributes. It only pairs one LoginResponse with a property of the
    /// same name.
    /// </summary>
    public class clsLoginResponse
    {
        public LoginResponse LoginResponse { get; set; }
    }

    /// <summary>
    /// Describes one input screen of the login flow. Every value, the limits and timeout included,
    /// is held as text, so XmlSerializer neither checks nor converts them.
    /// </summary>
    [XmlRoot(ElementName = "Prompt")]
    public class Prompt
    {
        [XmlElement(ElementName = "Type")]
        public string Type { get; set; }
        [XmlElement(ElementName = "HeaderText")]
        public string HeaderText { get; set; }
        [XmlElement(ElementName = "MessageLine1")]
        public string MessageLine1 { get; set; }
        [XmlElement(ElementName = "MessageLine2")]
        public string MessageLine2 { get; set; }
        [XmlElement(ElementName = "ButtonText1")]
        public string ButtonText1 { get; set; }
        [XmlElement(ElementName = "ButtonText2")]
        public string ButtonText2 { get; set; }
        [XmlElement(ElementName = "ButtonText3")]
        public string ButtonText3 { get; set; }
        [XmlElement(ElementName = "MinInputLimit")]
        public string MinInputLimit { get; set; }
        [XmlElement(ElementName = "MaxInputLimit")]
        public string MaxInputLimit { get; set; }
        [XmlElement(ElementName = "Format")]
        public string Format { get; set; }
        [XmlElement(ElementName = "ScreenTimeOut")]
        public string ScreenTimeOut { get; set; }
    }

    /// <summary>
    /// PromptCount is a separate string that nothing ties to Prompt.Count. The GetConfigResponse
    /// constructor sets it to "1" by hand for its single prompt.
    /// </summary>
    [XmlRoot(ElementName = "LoginInfo")]
    public class LoginInfo
    {
        [XmlElement(ElementName = "PromptCount")]
        public string PromptCount { get; set; }
        [XmlElement(ElementName = "Prompt")]
        public List<Prompt> Prompt { get; set; }
    }

    /// <summary>
    /// Has the same screen fields as Prompt, plus OptionID and SearchButtonText. The two classes
    /// share no base type, so a field added to one must be added to the other separately if both
    /// should carry it.
    /// </summary>
    [XmlRoot(ElementName = "Option")]
    public class Option
    {
        [XmlElement(ElementName = "OptionID")]
        public string OptionID { get; set; }
        [XmlElement(ElementName = "SearchButtonText")]
        public string SearchButtonText { get; set; }
        [XmlElement(ElementName = "HeaderText")]
        public string HeaderText { get; set; }
        [XmlElement(ElementName = "MessageLine1")]
        public string MessageLine1 { get; set; }
        [XmlElement(ElementName = "MessageLine2")]
        public string MessageLine2 { get; set; }
        [XmlElement(ElementName = "ButtonText1")]
        public string ButtonText1 { get; set; }
        [XmlElement(ElementName = "ButtonText2")]
        public string ButtonText2 { get; set; }
        [XmlElement(ElementName = "ButtonText3")]
        public string ButtonText3 { get; set; }
        [XmlElement(ElementName = "MinInputLimit")]
        public string MinInputLimit { get; set; }
        [XmlElement(ElementName = "MaxInputLimit")]
        public string MaxInputLimit { get; set; }
        [XmlElement(ElementName = "Format")]
        public string Format { get; set; }
        [XmlElement(ElementName = "ScreenTimeOut")]
        public string ScreenTimeOut { get; set; }



    }

    /// <summary>
    /// As with LoginInfo, OptionsCount is kept by hand alongside the Option list.
    /// </summary>
    [XmlRoot(ElementName = "Options")]
    public class Options
    {
        [XmlElement(ElementName = "OptionsCount")]
        public string OptionsCount { get; set; }
        [XmlElement(ElementName = "Option")]
        public List<Option> Option { get; set; }
    }

    /// <summary>
    /// Holds the search screen texts and timeout. The option list sits one level deeper under
    /// Options, so the XML reads SearchOptions/Options/Option.
    /// </summary>
    [XmlRoot(ElementName = "SearchOptions")]
    public class SearchOptions
    {
        [XmlElement(ElementName = "SearchHeaderText")]
        public string SearchHeaderText { get; set; }
        [XmlElement(ElementName = "SearchMessageLine1")]
        public string SearchMessageLine1 { get; set; }
        [XmlElement(ElementName = "SearchMessageLine2")]
        public string SearchMessageLine2 { get; set; }
        [XmlElement(ElementName = "SearchScreenTimeOut")]
        public string SearchScreenTimeOut { get; set; }
        [XmlElement(ElementName = "Options")]
        public Options Options { get; set; }
    }

    /// <summary>
    /// Holds three flag values as text. The constructor below sets "Y", "0" and "Y" without
    /// interpreting them.
    /// </summary>
    [XmlRoot(ElementName = "Configurations")]
    public class Configurations
    {
        [XmlElement(ElementName = "KeyedEntryAVSFlag")]
        public string KeyedEntryAVSFlag { get; set; }
        [XmlElement(ElementName = "TipEligible")]
        public string TipEligible { get; set; }
        [XmlElement(ElementName = "SignatureFlag")]
        public string SignatureFlag { get; set; }
    }

    [XmlRoot(ElementName = "SplitOption")]
    public class SplitOption
    {

        [XmlElement(ElementName = "SplitType")]
        public string SplitType { get; set; }
        [XmlElement(ElementName = "ButtonText")]
        public string ButtonText { get; set; }
        [XmlElement(ElementName = "IsEnabled")]
        public string IsEnabled { get; set; }
    }
    /// <summary>
    /// Whoever fills the list must keep SplitOptionCount equal to the number of SplitOption
    /// entries. The constructor below adds three entries and sets "3".
    /// </summary>
    [XmlRoot(ElementName = "SplitOptions")]
    public class SplitOptions
    {
        [XmlElement(ElementName = "SplitOptionCount")]
        public string SplitOptionCount { get; set; }
        [XmlElement(ElementName = "SplitOption")]
        public List<SplitOption> SplitOption { get; set; }
    }

    [XmlRoot(ElementName = "GetConfigResponse")]
    public class GetConfigResponse : APIResponseBaseClass
    {
        public GetConfigResponse()
            : base()
        { }
        /// <summary>
        /// Builds the five sections as locals and attaches them at the end. The order of the blocks
        /// carries no dependency, because each block touches only its own locals.
        /// </summary>
        public GetConfigResponse(bool IsTrainingMode)
            : base(true)
        {
            LoginInfo objLoginInfo= new LoginInfo();
            SearchOptions objSearchOptions = new SearchOptions();
            Options objOptions = new Options();
            Configurations objConfig = new Configurations();
            SplitOptions objSplitOption = new SplitOptions();

            /************************************************/
            //Preparing Prompt in Login Screen
            /************************************************/

            Prompt objPrompt = new Prompt();
            objPrompt.HeaderText = "Login";
            objPrompt.MessageLine1 = "Enter User ID";
            objPrompt.MessageLine2 = string.Empty;
            objPrompt.ButtonText1 = "Confirm";
            objPrompt.ButtonText2 = "Cancel";
            objPrompt.ButtonText3 = string.Empty;
            objPrompt.MinInputLimit = "4";
            objPrompt.MaxInputLimit = "20";
            objPrompt.Format = "1";
            objPrompt.ScreenTimeOut = "240";
            // The list must be created before Add because the auto-property starts null.
            // PromptCount "1" matches this one Add.
            objLoginInfo.Prompt = new List<Prompt>();
            objLoginInfo.Prompt.Add(objPrompt);
            objLoginInfo.PromptCount = "1";

            /************************************************/
            //Preparing Search Options in Main Screen
            /************************************************/

            Option objOption = new Option();
            objOption.OptionID = "1";
            objOption.SearchButtonText = "Check";
            objOption.HeaderText = "CheckId";
            objOption.MessageLine1 = "Enter Check Number";
            objOption.MessageLine2 = string.Empty;
            objOption.ButtonText1 = "Confirm";
            objOption.ButtonText2 = "Cancel";
            objOption.ButtonText3 = string.Empty;
            objOption.MinInputLimit = "4";
            objOption.MaxInputLimit = "20";
            objOption.Format = "1";
            objOption.ScreenTimeOut = "240";
            // The Option list is created here before Add. OptionsCount "1" below mirrors this
            // single entry.
            objOptions.Option = new List<Option>();
            objOptions.Option.Add(objOption);

            objOptions.OptionsCount = "1";
            objSearchOptions.Options = objOptions;
            objSearchOptions.SearchHeaderText = "Search By";
            objSearchOptions.SearchMessageLine1 = "Welcome";
            objSearchOptions.SearchMessageLine2 = "Server 2";
            objSearchOptions.SearchScreenTimeOut = "240";

            /************************************************/
            //Preparing Split Options in Popup Screen
            /************************************************/

            objSplitOption.SplitOption = new List<SplitOption>();
            // The count is set before the entries are added and nothing recomputes it, so adding
            // or removing a SplitOption block means changing "3" too.
            objSplitOption.SplitOptionCount = "3";
 
            SplitOption objSplitOptions = new SplitOption();
            objSplitOptions.ButtonText = "ALL";
            objSplitOptions.IsEnabled = "YES";
            objSplitOptions.SplitType = "0";
            objSplitOption.SplitOption.Add(objSplitOptions);

            // Each entry needs a new instance. Reusing the previous object would put the same
            // reference into the list three times, and all three elements would serialize with the
            // last values (CUSTOM, "2").
            objSplitOptions = new SplitOption();
            objSplitOptions.ButtonText = "EVEN";
            objSplitOptions.IsEnabled = "YES";
            objSplitOptions.SplitType = "1";
            objSplitOption.SplitOption.Add(objSplitOptions);

            objSplitOptions = new SplitOption();
            objSplitOptions.ButtonText = "CUSTOM";
            objSplitOptions.IsEnabled = "YES";
            objSplitOptions.SplitType = "2";
            objSplitOption.SplitOption.Add(objSplitOptions);

            /************************************************/
            //Confifuration Setup
            /************************************************/
            
           objConfig.TipEligible = "Y";
           objConfig.SignatureFlag = "0";
           objConfig.KeyedEntryAVSFlag = "Y";

            /************************************************/
            //This part will load all the configured data created in the above steps
           LoginInfo = objLoginInfo;
           SearchOptions = objSearchOptions;
           SplitOptions = objSplitOption;
            Configurations = objConfig;
            /************************************************/

            AllowCancel = "1";

        }

        /// <summary>
        /// The XmlElement names match the property names, so renaming a property leaves the XML
        /// unchanged only while these attributes stay in place.
        /// </summary>
        [XmlElement(ElementName = "LoginInfo")]
        public LoginInfo LoginInfo { get; set; }
        [XmlElement(ElementName = "SearchOptions")]
        public SearchOptions SearchOptions { get; set; }
        [XmlElement(ElementName = "Configurations")]
        public Configurations Configurations { get; set; }
        [XmlElement(ElementName = "SplitOptions")]
        public SplitOptions SplitOptions { get; set; }

        [XmlElement(ElementName = "AllowCancel")]
        public string AllowCancel { get; set; }
    }

    /// <summary>
    /// Wraps one GetConfigResponse under a property of the same name, like clsLoginResponse.
    /// </summary>
    public class clsGetConfigResponse
    {
        public GetConfigResponse GetConfigResponse { get; set; }
    }
}
