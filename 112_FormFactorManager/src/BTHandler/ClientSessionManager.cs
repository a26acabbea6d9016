/*
 * Holds one process-wide set of session dictionaries for the card reader code: CommandUtility
 * writes parsed tag values into EMVtagInfo, and card expiry, PIN and bypass results into
 * TokenSessionInfo.
 */
using System;
using System.Collections.Generic;

namespace FormFactorManager.BTHandler
{
    public class ClientSessionManager
    {
        private static readonly Object lock_sync = new Object();

        private ClientSessionManager()
        {
            AdditionalSessionInfo = new Dictionary<string, object>();
            TokenSessionInfo = new Dictionary<string, string>();
            EMVtagInfo = new Dictionary<string, string>();

        }
        private static ClientSessionManager instance = null;

        public static ClientSessionManager Instance
        {
            get
            {
                // The outer null test skips the lock once the instance exists. The inner test
                // stops two threads that both saw null from each creating an instance.
                if (instance == null)
                {
                    lock (lock_sync)
                    {
                        if (instance == null)
                            instance = new ClientSessionManager();
                    }

                }
                return instance;
            }
        }

        public Dictionary<string, object> AdditionalSessionInfo { get; set; }
        public Dictionary<string, string> TokenSessionInfo { get; set; }
        public Dictionary<string, string> EMVtagInfo { get; set; }

    }



}
