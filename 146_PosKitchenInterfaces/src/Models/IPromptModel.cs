/*
 * Describes a disposable prompt whose only member is UpdateProperties, which takes no arguments.
 */
using System;

namespace Pos.Kitchen.Interfaces.Models;

public interface IPromptModel : IDisposable
{
    #region Methods
    void UpdateProperties();
    #endregion
}
