/*
 * Holds the CREATE TABLE statements for a local database as string constants written in SQLite's
 * dialect, where INTEGER PRIMARY KEY AUTOINCREMENT makes ID a generated row key. Nothing here runs
 * SQL: each constant is a single statement that a caller executes. None of them uses IF NOT
 * EXISTS, so running one against a database that already has that table fails. As C# const fields,
 * the strings are copied into each calling assembly at compile time, so a changed script only
 * takes effect in callers once they are rebuilt.
 */
namespace TransactionManager.DbManager
{
    /// <summary>
    /// SQLite accepts column types such as bit, nvarchar(30) or VARCHAR(1) but does not enforce
    /// their lengths, so the sizes here describe the data without limiting it. Two tables differ
    /// from the rest. tblFailedReversalSnF repeats the columns of tblTransSnF, but its ID is
    /// neither a key nor generated, so every insert must supply it and duplicates are allowed.
    /// tblSMAlertDetails_PROC likewise mirrors tblSMAlertDetails, but with a plain nullable ID.
    /// Defaults written as CURRENT_TIMESTAMP store UTC text in the form YYYY-MM-DD HH:MM:SS.
    /// </summary>
    public static class SQLSCRIPTS
    {
        /// <summary>
        /// CREATE_TBLCONFIGURATION
        /// </summary>
        public const string CREATE_TBLCONFIGURATION = @"CREATE TABLE tblConfiguration
                                                       (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                        OLFLAG bit,
                                                        AutoOLFLAG bit,
                                                        OLTXNCNT int,
                                                        OLTXNAMT numeric(18,2),
                                                        OLTIMELMT int,
                                                        OLBATCHTIME nvarchar(30),
                                                        OLBATCHLMT numeric(18,2),
                                                        OLTRNSLATENCY int);";
        /// <summary>
        /// CREATE_TBLPROCESSEDTRANSACTIONS
        /// </summary>
        public const string CREATE_TBLPROCESSEDTRANSACTIONS = @"CREATE TABLE tblProcessedTransactions
                                                               (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                                TXNDT text,
                                                                TXNTIME text,
                                                                TXNSQNNO text,
                                                                TXNAMT text,
                                                                TXNDATE datetime default current_timestamp);";
        /// <summary>
        /// CREATE_TBLFAILEDREVERSALSNF
        /// </summary>
        public const string CREATE_TBLFAILEDREVERSALSNF = @"CREATE TABLE [tblFailedReversalSnF] 
                                                           ([ID] INTEGER  NOT NULL,
                                                            [Date] TIMESTAMP  NULL,
                                                            [OL_GaldeNoTicketNo] TEXT  NULL,
                                                            [Req_DateTime] TEXT  NULL,
                                                            [Seed_Key] TEXT  NULL,
                                                            [TID] NUMERIC  NULL,
                                                            [Request_Type] TEXT  NULL,
                                                            [Request_Text] TEXT  NULL,
                                                            [TransAmount] NUMERIC  NULL,
                                                            [Status] TEXT  NULL);";
        /// <summary>
        /// CREATE_TBLSMALERTDETAILS
        /// </summary>
        public const string CREATE_TBLSMALERTDETAILS = @"CREATE TABLE [tblSMAlertDetails] 
                                                        ([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                         [AlertDate] TEXT  NULL,
                                                         [AlertTime] TEXT  NULL,
                                                         [TID] TEXT  NULL,
                                                         [AlertErrorCode] TEXT  NULL,
                                                         [AlertDetail] TEXT  NULL,
                                                         [Status] TEXT  NULL,
                                                         [Reserved1] TEXT  NULL,
                                                         [Reserved2] TEXT  NULL);";
        /// <summary>
        /// CREATE_TBLSMALERTDETAILS_PROC
        /// </summary>
        public const string CREATE_TBLSMALERTDETAILS_PROC = @"CREATE TABLE [tblSMAlertDetails_PROC] 
                                                             ([ID] INTEGER NULL,
                                                              [AlertDate] TEXT  NULL,
                                                              [AlertTime] TEXT  NULL,
                                                              [TID] TEXT  NULL,
                                                              [AlertErrorCode] TEXT  NULL,
                                                              [AlertDetail] TEXT  NULL,
                                                              [Status] TEXT  NULL,
                                                              [Reserved1] TEXT  NULL,
                                                              [Reserved2] TEXT  NULL);";
        /// <summary>
        /// CREATE_TBLSMALERTSTATUS
        /// </summary>
        public const string CREATE_TBLSMALERTSTATUS = @"CREATE TABLE [tblSMAlertStatus] 
                                                       ([ID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                        [AlertErrorCode] VarCHAR(3)  NULL,
                                                        [AlertName] VARCHAR(75)  NULL,
                                                        [IsActive] VARCHAR(1)  NULL,
                                                        [CreatedDate] TimeSTAMP DEFAULT CURRENT_TIMESTAMP NULL);";
        /// <summary>
        /// CREATE_TBLSMTIDALERTSTATUS
        /// </summary>
        public const string CREATE_TBLSMTIDALERTSTATUS = @"CREATE TABLE [tblSMTIDAlertStatus] 
                                                          ([AlertID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                           [TID] NUMERIC  NULL,
                                                           [AlertErrorCode] VARCHAR(3)  NULL,
                                                           [LastStatus] VARCHAR(1)  NULL,
                                                           [Reserved1] TEXT  NULL,
                                                           [Reserved2] TEXT  NULL,
                                                           [CreatedDate] TIMESTAMP  NULL);";
        /// <summary>
        /// CREATE_TBLSTOREFORWARDREQUESTS
        /// </summary>
        public const string CREATE_TBLSTOREFORWARDREQUESTS = @"CREATE TABLE tblStoreForwardRequests
                                                              (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                               OLTXNID text,
                                                               TXNREQ text,
                                                               TXNDATETIME text,
                                                               TXNAMT numeric(18,2),
                                                               isDeleted bit);";
        /// <summary>
        /// CREATE_TBLTIDERRORSTATUS
        /// </summary>
        public const string CREATE_TBLTIDERRORSTATUS = @"CREATE TABLE [tblTIDErrorStatus] 
                                                        ([ID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                         [TID] TEXT  NULL,
                                                         [ErrorCode] TEXT  NULL,
                                                         [ErrorStatus] VARCHAR(1)  NULL);";
        /// <summary>
        /// CREATE_TBLTIDSETUP
        /// </summary>
        public const string CREATE_TBLTIDSETUP= @"CREATE TABLE [tblTIDSetup] 
                                                  ([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                   [Date] TIMESTAMP  NULL,
                                                   [TID] NUMERIC  NULL,
                                                   [TIDType] TEXT  NULL,
                                                   [IsPaymentTID] TEXT  NULL,
                                                   [OfflineAllowed] TEXT  NULL,
                                                   [SerialID] TEXT  NULL,
                                                   [MID] TEXT  NULL,
                                                   [SID] TEXT  NULL,
                                                   [SeedKey] TEXT  NULL,
                                                   [RSA_Key] TEXT  NULL,
                                                   [TransCountLimit] NUMERIC  NULL,
                                                   [TransAmountLimit] NUMERIC  NULL,
                                                   [ModifyDate] TIMESTAMP DEFAULT CURRENT_TIMESTAMP NULL,
                                                   [RSA_Status] TEXT  NULL,
                                                   [SMAllowed] VARCHAR(1)  NULL,
                                                   [SMDeviceCode] VARCHAR(3)  NULL,
                                                   [CurrentApplicationVersion] TEXT NULL,
                                                   [MacAddress] NVARCHAR(30) NULL,
                                                   [ApplicationName] NVARCHAR(30) NULL,
                                                   [OSVersion] NVARCHAR(10) NULL,
                                                   [ConnectionType] NVARCHAR(30) NULL,
                                                   [DownloadPath] TEXT NULL,  
                                                   [FileName] TEXT NULL,
                                                   [Reserved1] TEXT NULL,
                                                   [Reserved2] TEXT NULL,
                                                   [Reserved3] TEXT NULL,
                                                   [MachineName] TEXT NULL,
                                                   [MachineID] INTEGER NULL,
                                                   [DeRegistrationStatus] TIMESTAMP DEFAULT CURRENT_TIMESTAMP NULL);";
        /// <summary>
        /// CREATE_TBLTRANSSNF
        /// </summary>
        public const string CREATE_TBLTRANSSNF= @"CREATE TABLE tblTransSnF
                                                  ([ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                                               [Date] TIMESTAMP,
	                                               [OL_GaldeNoTicketNo] TEXT,
	                                               [Req_DateTime] TEXT,
                                                   [Seed_Key] TEXT,
	                                               [TID] NUMERIC,
	                                               [Request_Type] TEXT,
	                                               [Request_Text] TEXT,
	                                               [TransAmount] NUMERIC,
	                                               [Status]	TEXT);";
    }

}
