/*
 * Renders a named template by swapping each {Key} placeholder for its dictionary value and then
 * deleting any brace-enclosed text left over. Templates come from TemplateProvider; a missing or
 * blank one yields an empty string instead of an error.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
  internal class TemplateProcessor : ITemplateProcessor
  {
    private readonly ILogger _logger;
    private readonly ILoggerFactory _loggerFactory;
    /// <summary>
    /// Lazily matches the shortest {...} run; since the dot excludes newlines, a placeholder is
    /// never matched across lines.
    /// </summary>
    private const string TEMPLATE_PLACEHOLDER_PATTERN = @"(\{.*?\})";

    public TemplateProcessor(ILoggerFactory loggerFactory)
    {
      _loggerFactory = loggerFactory;
      _logger = loggerFactory.CreateLogger<TemplateProcessor>();
    }

    #region Public Methods

    /// <summary>
    /// To Process the Template and Replace Keys by Values. This will return Processed Template string
    /// </summary>
    /// <param name="templateName">Templete Name</param>
    /// <param name="templateData">Data</param>
    public string ProcessTemplate(TemplateName templateName, Dictionary<string, string> templateData)
    {
      try
      {
        var template = TemplateProvider.GetTemplate(templateName);

        if (string.IsNullOrWhiteSpace(template))
        {
          _logger.LogError($"{nameof(ProcessTemplate)}: For Template: {templateName}, GetTemplate() returns template data as null or empty or whitespace.");
          return string.Empty;
        }

        // Plain text replacement per entry, in dictionary order; for example "Tip: {Tip}{Note}"
        // with Tip="2.00" and no Note becomes "Tip: 2.00" after the cleanup below.
        foreach (var item in templateData)
        {
          template = template.Replace("{" + item.Key + "}", item.Value);
        }

        template = ReplaceUnusedTemplatePlaceholder(template);
        return template;
      }
      catch (Exception ex)
      {
        _logger.LogError(ex, $"{nameof(ProcessTemplate)} : {ex.Message}");
        throw;
      }
    }

    /// <summary>
    /// Any unused tokens needs to be replaced with empty string.
    /// </summary>
    private string ReplaceUnusedTemplatePlaceholder(string template)
    {
      // This also strips braces that arrived inside inserted values.
      return Regex.Replace(template, TEMPLATE_PLACEHOLDER_PATTERN, string.Empty);
    }

    #endregion Public Methods
  }
}
