/*
 * Gathers the terminal link's event codes in one enum with no explicit numbers, so each member's
 * value is its position counted from zero.
 */
namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Events the terminal link hands to its callback (ClSerialBELTETRAComm.DoCallback): port,
    /// timer, installation and key events, and the messages shown for them.
    /// </summary>
    public enum ServiceMessage
    {
        /// <summary>
        /// SMSG_IDLE is 0 and so is also the default of an unassigned ServiceMessage. Inserting a
        /// member anywhere shifts the value of every later member, which matters wherever these
        /// values are stored or cast to int.
        /// </summary>
        SMSG_IDLE,
        SMSG_CONNECTED,
        SMSG_DISCONNECTED,
        OpenCOMPort,
        CloseCOMPort,
        BELTETRAOpen,
        BELTETRAClose,
        CRTAlive,
        DEVICE_COM_OPEN_ERROR,
        DEVICE_COM_OPEN_RETRY,
        DEVICE_COM_CLOSE_OTHER,
        SERIAL_PORT_CLOSED_OR_IN_USE,
        TimerXVERStart,
        TimerXVERStop,
        XVER_AUSTART,
        XVER_AUSTOP,
        SET_XVER_FROM_SERVER,
        StopVTPServiceTimer,
        DisableVTPService,
        MESSAGE_STOP_TIMER,
        MESSAGE_RESET_TIMER,
        MESSAGE_BELTETRA_DEVICE_DETECTED,
        MESSAGE_INITIATING_INSTALLATION,
        MESSAGE_INSTALLATION_DONE,
        AD_BELTETRA_DEVICE_NOT_FOUND,
        AD_BELTETRA_DEVICE_FOUND_OR_OTHER_REGISTERED,
        AD_BELTETRA_PARTIAL_INSTALL,
        BELTETRARegistrationWithLocalDevice,
        ADE_KEY_NOT_AVAILABLE,
        KeyRetrievalFailure,
        KeyInjectionNotRetrived,
        GetDummyTemplateDetailsFailed,
        FileExpansionFailure,
        StartEncryptionDump,
        EncryptionSuccess,
        EncryptionFailed,
        DeleteCTLSStatusFileifLinuxCRT,
        DisplayMessageOnly
    }
}
