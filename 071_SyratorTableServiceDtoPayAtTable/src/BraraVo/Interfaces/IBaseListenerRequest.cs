namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    /// <summary>
    /// Fields every request carries so a reply can be matched to its terminal, device and session.
    /// </summary>
    public interface IBaseListenerRequest
    {
        /// <summary>
        ///  Application identifier on the PinPad
        /// </summary>
        string ApplicationId { get; set; }

        /// <summary>
        ///  unique identifier for the TelbedorPOS BELTETRA instance
        /// </summary>
        string BeltetraId { get; set; }

        /// <summary>
        ///  unique identifier for a POS device attached to the TelbedorPOS BELTETRA
        /// </summary>
        string PosId { get; set; }
        
        /// <summary>
        /// Carries the SDK version reported with the request.
        /// </summary>
        string SdkVersion { get; set; }
        
        /// <summary>
        ///  Session identifier on the PinPad
        /// </summary>
        string SessionId { get; set; }

        /// <summary>
        /// Get-only, so each request type fixes the root element name it serializes under.
        /// </summary>
        string XmlRootName { get; }
    }
}
