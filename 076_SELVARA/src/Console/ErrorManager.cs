/*
 * Handles application logging and error reporting through static members that share one error
 * table, one caption and log slot 0 of LogFile. initErrorManager sets things up first: it renames
 * oversized log files to backups, opens the first numbered log file that will open, and fills
 * mErrorCodes from ErrorManager.xml. Afterwards handleError looks up the given code and, by its
 * severity, logs the message and shows a dialog. It can also end the program through
 * BaseRout.Abend. Codes missing from the table produce no output, so calling handleError before
 * initErrorManager reports nothing.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SELVARA.Console
{
    /// <summary>
    /// Summary description for ErrorManager.
    /// </summary>
    public class ErrorManager : IDisposable
    {
        #region static members

        /// <summary>
        /// Creates the empty table and caption so that the static methods work before
        /// initErrorManager has run.
        /// </summary>
        static ErrorManager()
        {
            mErrorCodes = new Hashtable();
            mErrCaption = string.Empty;
            mIsDebuggingOn = false;
        }

        public static string LogPath
        {
            get
            {
                // Every call in this class uses log slot 0, so this is the name of the file the
                // other methods write to.
                return LogFile.getLogFileName( 0 );
            }
        }

        /// <summary>
        /// Call this once at startup. A second call, or a duplicate code in the XML, makes
        /// Hashtable.Add throw, and that shows the failure warning below.
        /// </summary>
        public static void initErrorManager( bool doLogging, string appName )
        {
            // When doLogging is false, backup renaming and the flag setup are skipped, but a log
            // file is still opened below.
            if ( doLogging )
            {
                DirectoryInfo d = new DirectoryInfo( "Log" );

                if ( !d.Exists )
                    d.Create();

                FileInfo[] f = d.GetFiles();

                foreach ( FileInfo fi in f )
                {
                    // Existing backups are skipped so they are not renamed again to ".bak.bak".
                    if ( fi.Name.ToLower().EndsWith( ".bak" ) )
                        continue;

                    try
                    {
                        // A 600000-byte Log\App1.log becomes Log\App1.log.bak, replacing any
                        // earlier backup. The delete comes first because MoveTo throws when the
                        // target exists. A failure on one file is logged, and the loop goes on
                        // with the next file.
                        if ( fi.Length > 500000 )  // > 500k
                        {
                            File.Delete( fi.DirectoryName + "\\" + fi.Name + ".bak" );
                            fi.MoveTo( fi.DirectoryName + "\\" + fi.Name + ".bak" );
                        }
                    }
                    catch ( Exception e )
                    {
                        BaseRout.LogException( e, string.Format( "Error : del old log failed: {0}", e.Message ) );
                    }
                }

                LogFile.enableDebugMsgs( 0, false );
                LogFile.enableStandardError( 0, false );   // turn ON for debugging/development
                LogFile.enableQuickFlush( 0, true );   // turn ON for debugging/development
            }
            string logFN = null;
            // Tries Log\<appName>1.log through Log\<appName>99.log and keeps the first one that
            // opens without throwing. If opening App1.log throws, App2.log is used.
            int i = 1;

            while ( i < 100 )
            {
                try
                {
                    logFN = string.Format( "Log\\" + appName + "{0}.log", i.ToString() );
                    LogFile.openLog( 0, logFN );
                    break;
                }

                catch ( Exception e )
                {
                    BaseRout.LogException( e, string.Format( "Error :log failed: {0}", e.Message ) );
                }
                i++;
            }

            LogFile.logMsg( 0, appName + " is starting..." );
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the document
                // loads.
                doc.XmlResolver = null;

                // A missing file leaves the table empty and shows no warning.
                if ( BaseRout.FileExists( "ErrorManager.xml" ) )
                {
                    doc.Load( "ErrorManager.xml" );

                    string xPath = "//Error";
                    XmlNodeList n = doc.SelectNodes( xPath );

                    foreach ( XmlNode node in n )
                    {
                        // Each Error element needs integer code and severity attributes and a Text
                        // child with text. If one is missing, an exception goes to the catch
                        // below, and entries already added stay.
                        int code = int.Parse( node.Attributes[ "code" ].Value );
                        int sevr = int.Parse( node.Attributes[ "severity" ].Value );
                        string text = node[ "Text" ].FirstChild.Value;
                        ErrorProperty eP = new ErrorProperty( code, sevr, text );
                        mErrorCodes.Add( eP.ErrorCode, eP );
                    }
                }
            }

            catch ( Exception e )
            {
                // The caption is still read afterwards, so dialogs keep working with whatever
                // codes loaded.
                System.Windows.Forms.MessageBox.Show(
                    "Error Manager failed to initialize, unexpected application behaviour may result",
                    "Error Manager",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning );
                LogFile.logMsg( 0, "Error Manager failed to initialize" );
                LogFile.logStackTrace( 0, e );
            }

            mErrCaption = SELVARA.Console.ApplicationSettings.getLabel( "ErrorMgrCaption" );
        }
        #endregion

        #region instance members
        /// <summary>
        /// The constructor casts the integers without a range check. A severity that matches no
        /// SeverityLevel case makes handleError do nothing.
        /// </summary>
        protected struct ErrorProperty
        {
            public AppErrors ErrorCode;
            public SeverityLevel Severity;
            public string ErrorText;

            public ErrorProperty( int errCode, int errLevel, string errText )
            {
                ErrorCode = (AppErrors)errCode;
                Severity = (SeverityLevel)errLevel;
                ErrorText = errText;
            }
        }

        /// <summary>
        /// Closes log slot 0, the log that every static method here writes to.
        /// </summary>
        public void Dispose()
        {
            LogFile.closeLog( 0 );
        }

        public static void handleError( AppErrors anErr )
        {
            handleError( anErr, String.Empty );
        }

        public static void handleError( AppErrors anErr, string optionalErrMsg )
        {
            handleError( anErr, optionalErrMsg, null );
        }

        /// <summary>
        /// Nothing happens when the AppActive setting is "No" or when the code is not in the table.
        /// </summary>
        public static void handleError( AppErrors anErr, string optionalErrMsg, Exception errEx )
        {
            // only report error when app is active
            if ( BaseRout.DefaultValue( ApplicationSettings.getenv( "AppActive" ) ) == "No" )
                return;

            string exceptionTxt = BaseRout.DefaultValue( errEx ) + "\n\n" + optionalErrMsg;
            string completeErrorMsg = "";

            //---------------------------------------
            //  first, display status bar as needed
            //---------------------------------------
            if ( mErrorCodes.Contains( anErr ) )
            {
                ErrorProperty p = (ErrorProperty)mErrorCodes[ anErr ];

                // Only the stack trace is appended to the dialog text. The log entries below get
                // completeErrorMsg only.
                exceptionTxt = ( errEx == null )
                    ? "" : "\r\n" + errEx.StackTrace.ToString();

                // ErrorText "Cannot open file" with optionalErrMsg "data.txt" gives "Cannot open
                // file\n\ndata.txt".
                completeErrorMsg = String.Format( "{0}\n\n{1}", p.ErrorText, optionalErrMsg );

                //---------------------------------------
                // next, SERIOUS error+ errors will be displayed
                // as dialog boxes
                //---------------------------------------
                switch ( anErr )
                {
                    // This throws only when ERR_Last has been loaded into the table, because the
                    // check runs after the lookup.
                    case AppErrors.ERR_Last:
                        throw new ApplicationException( "Invalid Error Code,  do not use this error code" );
                }

                switch ( p.Severity )
                {
                    case SeverityLevel.ERR_NoAction:
                        // Not logged either.
                        break;

                    case SeverityLevel.ERR_Informational:
                        // The Informational and Prohibitive cases differ only in the dialog icon.
                        MessageBox.Show( completeErrorMsg + exceptionTxt, mErrCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Information );
                        LogFile.logMsg( 0, completeErrorMsg );
                        break;

                    case SeverityLevel.ERR_Prohibitive:
                        MessageBox.Show( completeErrorMsg + exceptionTxt, mErrCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        LogFile.logMsg( 0, completeErrorMsg );
                        break;

                    case SeverityLevel.ERR_Severe:
                        string severeMsg = ApplicationSettings.getPrompt( "ErrSevereMsg" );
                        // Logged before the dialog so the entry exists even if Abend ends the
                        // program. Abort exits with code 1022; Retry and Ignore both just return
                        // to the caller.
                        LogFile.logMsg( 0, completeErrorMsg );

                        if ( System.Windows.Forms.MessageBox.Show( completeErrorMsg + exceptionTxt
                            , mErrCaption, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand )
                            == System.Windows.Forms.DialogResult.Abort )
                            BaseRout.Abend( 1022, "Getting out (handleError)..." );
                        break;
                }
            }
        }

        public static void debugMsg( string debugInfo )
        {
            LogFile.debugMsg( 0, debugInfo );
        }

        public static void handleException( Exception anErr, string optionalMsg )
        {
            if ( anErr is ApplicationException )
            {
                MessageBox.Show( anErr.ToString() );
                System.Console.WriteLine( anErr );
            }
            else
            {
                MessageBox.Show( anErr.ToString() + anErr.StackTrace );
                System.Console.WriteLine( anErr );
            }
        }

        /// <summary>
        /// initErrorManager turns these LogFile flags off without resetting mIsDebuggingOn, so call
        /// this afterwards to keep the two in step.
        /// </summary>
        public static void enableDebugging( bool onFlag )
        {
            if ( onFlag )
            {
                LogFile.enableDebugMsgs( 0, true );
                LogFile.enableStandardError( 0, true );
            }
            else
            {
                LogFile.enableDebugMsgs( 0, false );
                LogFile.enableStandardError( 0, false );   // turn ON for debugging/development
            }

            mIsDebuggingOn = onFlag;
        }

        public static bool isDebuggingOn()
        {
            return mIsDebuggingOn;
        }

        /// <summary>
        /// Keys are AppErrors values and values are boxed ErrorProperty structs; only
        /// initErrorManager adds entries.
        /// </summary>
        protected static Hashtable mErrorCodes;
        /// <summary>
        /// Used as the title of every handleError dialog; it stays empty until initErrorManager
        /// reads the label.
        /// </summary>
        protected static string mErrCaption;
        protected static bool mIsDebuggingOn;
        #endregion
    }
}
