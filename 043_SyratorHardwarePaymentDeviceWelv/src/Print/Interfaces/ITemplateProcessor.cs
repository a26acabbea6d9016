/*
 * Fills a named template with key-value data and returns the text.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface ITemplateProcessor
    {
        string ProcessTemplate(TemplateName templateName, Dictionary<string, string> templateData);
    }
}
