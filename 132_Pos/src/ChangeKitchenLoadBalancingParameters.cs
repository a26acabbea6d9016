/*
 * Carries a kitchen queue id, a load-balance override id and a prompt flag as attributes of a
 * single ChangeKitchenLoadBalancing element. FromXml reads all three as required attributes and
 * ToXml writes all three, so ToXml output parses back; a null or empty string yields zeros and
 * false.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class ChangeKitchenLoadBalancingParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "ChangeKitchenLoadBalancing";
        private const string KitchenQueueIdAttribute = "KitchenQueueId";
        private const string LoadBalanceOverrideIdAttribute = "LoadBalanceOverrideId";
        private const string PromptForOverrideAttribute = "PromptForOverride";
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the targeted KitchenQueueId.
        /// </summary>
        public int KitchenQueueId { get; set; }

        /// <summary>
        /// Gets or sets the targeted LoadBalanceOverrideId.
        /// </summary>
        public int LoadBalanceOverrideId { get; set; }

        /// <summary>
        /// Gets or sets whether to prompt for the override.
        /// </summary>
        public bool PromptForOverride { get; set; }
        #endregion

        #region Constructors and Factories

        public static ChangeKitchenLoadBalancingParameters FromXml(string xml)
        {
            var parameters = new ChangeKitchenLoadBalancingParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var element = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);
                // The null-conditional only turns a missing root into a null attribute; the int
                // cast then throws ArgumentNullException, exactly as it does when this attribute
                // is absent.
                parameters.KitchenQueueId = (int)element?.Attribute(KitchenQueueIdAttribute);
                parameters.LoadBalanceOverrideId = (int)element?.Attribute(LoadBalanceOverrideIdAttribute);
                // The bool cast lower-cases the text before converting, so "True" parses as well
                // as "true" or "1"; ToXml writes "true" or "false".
                parameters.PromptForOverride = (bool)element?.Attribute(PromptForOverrideAttribute);
            }

            return parameters;
        }
        #endregion

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            xmlElement.Add(new XAttribute(KitchenQueueIdAttribute, KitchenQueueId));
            xmlElement.Add(new XAttribute(LoadBalanceOverrideIdAttribute, LoadBalanceOverrideId));
            xmlElement.Add(new XAttribute(PromptForOverrideAttribute, PromptForOverride));
            return xmlElement.ToString();
        }
    }
}
