namespace SELVARA.Console {
  /// <summary>
  /// These error numbers are passed back to the UI during network faults
  /// </summary>
  public enum AppErrors {
    /// <summary>
    /// Codes are grouped in hundreds: 100xx general, 101xx IO, 102xx configuration, 103xx property
    /// and forms.
    /// </summary>
    ERR_Start = 10000,
    ERR_GeneralError = 10001,
    ERR_AppFatalError = 10002,
    ERR_InvalidParameters = 10003,
    ERR_IOErr = 10100,
    ERR_RTSComms = 10101,
    ERR_RTSNodeUpdate = 10102,
    ERR_RTSSaveFile = 10103,
    ERR_ConfigErr = 10200,
    ERR_UiConfigErr = 10201,
    ERR_Config_LoadConnection = 10202,
    ERR_Config_SaveConnection = 10203,
    ERR_Config_DeleteConnection = 10204,
    ERR_Config_SeekConnection = 10205,
    ERR_ConfigSelvaraIni = 10206,
    ERR_PropertyAdapter = 10300,
    ERR_PropertyFormCreation = 10301,
    ERR_RTSFormCreation = 10302,
    /// <summary>
    /// One above the highest real code, so it must move when a code is added at the end.
    /// </summary>
    ERR_Last = 10303
  }
}
