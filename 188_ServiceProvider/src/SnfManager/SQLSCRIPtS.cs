namespace ServiceProvider.SnfManager
{
    public class SQLSCRIPTS
    {
        public const string CREATE_TBLCONFIGURATION =             "CREATE TABLE tblConfiguration\r\n" +
                                                       "                                                       (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n" +
                                                       "                                                        OLFLAG bit,\r\n" +
                                                       "                                                        AutoOLFLAG bit,\r\n" +
                                                       "                                                        OLTXNCNT int,\r\n" +
                                                       "                                                        OLTXNAMT numeric(18,2),\r\n" +
                                                       "                                                        OLTIMELMT int,\r\n" +
                                                       "                                                        OLBATCHTIME nvarchar(30),\r\n" +
                                                       "                                                        OLBATCHLMT numeric(18,2),\r\n" +
                                                       "                                                        OLTRNSLATENCY int);";

        public const string CREATE_TBLPROCESSEDTRANSACTIONS =             "CREATE TABLE tblProcessedTransactions\r\n" +
                                                               "                                                               (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n" +
                                                               "                                                                TXNDT text,\r\n" +
                                                               "                                                                TXNTIME text,\r\n" +
                                                               "                                                                TXNSQNNO text,\r\n" +
                                                               "                                                                TXNAMT text,\r\n" +
                                                               "                                                                TXNDATE datetime default current_timestamp);";
        public const string CREATE_TBLFAILEDREVERSALSNF = "CREATE TABLE [tblFailedReversalSnF] \r\n" +
                                                           "                                                           ([ID] INTEGER  NOT NULL,\r\n" +
                                                           "                                                            [Date] TIMESTAMP  NULL,\r\n" +
                                                           "                                                            [OL_GaldeNoTicketNo] TEXT  NULL,\r\n" +
                                                           "                                                            [Req_DateTime] TEXT  NULL,\r\n" +
                                                           "                                                            [Seed_Key] TEXT  NULL,\r\n" +
                                                           "                                                            [TID] NUMERIC  NULL,\r\n" +
                                                           "                                                            [Request_Type] TEXT  NULL,\r\n" +
                                                           "                                                            [Request_Text] TEXT  NULL,\r\n" +
                                                           "                                                            [TransAmount] NUMERIC  NULL,\r\n" +
                                                           "                                                            [Status] TEXT  NULL);";
        public const string CREATE_TBLSMALERTDETAILS = "CREATE TABLE [tblSMAlertDetails] \r\n" +
                                                        "                                                        ([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n" +
                                                        "                                                         [AlertDate] TEXT  NULL,\r\n" +
                                                        "                                                         [AlertTime] TEXT  NULL,\r\n" +
                                                        "                                                         [TID] TEXT  NULL,\r\n" +
                                                        "                                                         [AlertErrorCode] TEXT  NULL,\r\n" +
                                                        "                                                         [AlertDetail] TEXT  NULL,\r\n" +
                                                        "                                                         [Status] TEXT  NULL,\r\n" +
                                                        "                                                         [Reserved1] TEXT  NULL,\r\n" +
                                                        "                                                         [Reserved2] TEXT  NULL);";
        public const string CREATE_TBLSMALERTDETAILS_PROC = "CREATE TABLE [tblSMAlertDetails_PROC] \r\n" +
                                                             "                                                             ([ID] INTEGER NULL,\r\n" +
                                                             "                                                              [AlertDate] TEXT  NULL,\r\n" +
                                                             "                                                              [AlertTime] TEXT  NULL,\r\n" +
                                                             "                                                              [TID] TEXT  NULL,\r\n" +
                                                             "                                                              [AlertErrorCode] TEXT  NULL,\r\n" +
                                                             "                                                              [AlertDetail] TEXT  NULL,\r\n" +
                                                             "                                                              [Status] TEXT  NULL,\r\n" +
                                                             "                                                              [Reserved1] TEXT  NULL,\r\n" +
                                                             "                                                              [Reserved2] TEXT  NULL);";
        public const string CREATE_TBLSMALERTSTATUS = "CREATE TABLE [tblSMAlertStatus] \r\n" +
                                                       "                                                       ([ID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n" +
                                                       "                                                        [AlertErrorCode] VarCHAR(3)  NULL,\r\n" +
                                                       "                                                        [AlertName] VARCHAR(75)  NULL,\r\n" +
                                                       "                                                        [IsActive] VARCHAR(1)  NULL,\r\n" +
                                                       "                                                        [CreatedDate] TimeSTAMP DEFAULT CURRENT_TIMESTAMP NULL);";
        public const string CREATE_TBLSMTIDALERTSTATUS = "CREATE TABLE [tblSMTIDAlertStatus] \r\n" +
                                                          "                                                          ([AlertID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n" +
                                                          "                                                           [TID] NUMERIC  NULL,\r\n" +
                                                          "                                                           [AlertErrorCode] VARCHAR(3)  NULL,\r\n" +
                                                          "                                                           [LastStatus] VARCHAR(1)  NULL,\r\n" +
                                                          "                                                           [Reserved1] TEXT  NULL,\r\n" +
                                                          "                                                           [Reserved2] TEXT  NULL,\r\n" +
                                                          "                                                           [CreatedDate] TIMESTAMP  NULL);";
        public const string CREATE_TBLSTOREFORWARDREQUESTS =  "CREATE TABLE tblStoreForwardRequests\r\n" +
                                                              "                                                              (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n" +
                                                              "                                                               OLTXNID text,\r\n" +
                                                              "                                                               TXNREQ text,\r\n" +
                                                              "                                                               TXNDATETIME text,\r\n" +
                                                              "                                                               TXNAMT numeric(18,2),\r\n" +
                                                              "                                                               isDeleted bit);";
        public const string CREATE_TBLTIDERRORSTATUS =  "CREATE TABLE [tblTIDErrorStatus] \r\n" +
                                                        "                                                        ([ID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n" +
                                                        "                                                         [TID] TEXT  NULL,\r\n" +
                                                        "                                                         [ErrorCode] TEXT  NULL,\r\n" +
                                                        "                                                         [ErrorStatus] VARCHAR(1)  NULL);";
        public const string CREATE_TBLTIDSETUP = "CREATE TABLE [tblTIDSetup] \r\n" +
                                                    "                                                  ([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n" +
                                                    "                                                   [Date] TIMESTAMP  NULL,\r\n" +
                                                    "                                                   [TID] NUMERIC  NULL,\r\n" +
                                                    "                                                   [TIDType] TEXT  NULL,\r\n" +
                                                    "                                                   [IsPaymentTID] TEXT  NULL,\r\n" +
                                                    "                                                   [OfflineAllowed] TEXT  NULL,\r\n" +
                                                    "                                                   [SerialID] TEXT  NULL,\r\n" +
                                                    "                                                   [MID] TEXT  NULL,\r\n" +
                                                    "                                                   [SID] TEXT  NULL,\r\n" +
                                                    "                                                   [SeedKey] TEXT  NULL,\r\n" +
                                                    "                                                   [RSA_Key] TEXT  NULL,\r\n" +
                                                    "                                                   [TransCountLimit] NUMERIC  NULL,\r\n" +
                                                    "                                                   [TransAmountLimit] NUMERIC  NULL,\r\n" +
                                                    "                                                   [ModifyDate] TIMESTAMP DEFAULT CURRENT_TIMESTAMP NULL,\r\n" +
                                                    "                                                   [RSA_Status] TEXT  NULL,\r\n" +
                                                    "                                                   [SMAllowed] VARCHAR(1)  NULL,\r\n" +
                                                    "                                                   [SMDeviceCode] VARCHAR(3)  NULL,\r\n" +
                                                    "                                                   [CurrentApplicationVersion] TEXT NULL,\r\n" +
                                                    "                                                   [MacAddress] NVARCHAR(30) NULL,\r\n" +
                                                    "                                                   [ApplicationName] NVARCHAR(30) NULL,\r\n" +
                                                    "                                                   [OSVersion] NVARCHAR(10) NULL,\r\n" +
                                                    "                                                   [ConnectionType] NVARCHAR(30) NULL,\r\n" +
                                                    "                                                   [DownloadPath] TEXT NULL,  \r\n" +
                                                    "                                                   [FileName] TEXT NULL,\r\n" +
                                                    "                                                   [Reserved1] TEXT NULL,\r\n" +
                                                    "                                                   [Reserved2] TEXT NULL,\r\n" +
                                                    "                                                   [Reserved3] TEXT NULL);";
        public const string CREATE_TBLTRANSSNF = "CREATE TABLE tblTransSnF\r\n" +
                                                  "                                                  ([ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n" +
                                                  "\t                                               [Date] TIMESTAMP,\r\n" +
                                                  "\t                                               [OL_GaldeNoTicketNo] TEXT,\r\n" +
                                                  "\t                                               [Req_DateTime] TEXT,\r\n" +
                                                  "                                                   [Seed_Key] TEXT,\r\n" +
                                                  "\t                                               [TID] NUMERIC,\r\n" +
                                                  "\t                                               [Request_Type] TEXT,\r\n" +
                                                  "\t                                               [Request_Text] TEXT,\r\n" +
                                                  "\t                                               [TransAmount] NUMERIC,\r\n" +
                                                  "\t                                               [Status]\tTEXT);";
    }
}
