using System.Collections.Generic;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    /// <summary>
    /// PromptValues holds the values entered at the login prompts.
    /// </summary>
    public interface ILoginRequest : IBaseListenerRequest
    {
        List<string> PromptValues { get; set; }

        // For Internal Use only. This is used to pass
        // EmployeeTablePin to SDK
        string EmployeePIN { get; }
    }
}
