/*
 * Builds UI automation names for user-defined controls by appending the control id to a fixed
 * prefix for each control kind. For example, id 7 gives "UserDefinedButton_7". Each method formats
 * its name while holding one shared lock.
 */
namespace Pos.Windows.Controls.Automation
{
    public static class AutomationNameGenerator
    {
        private static readonly object AutomationLockObject = new object();

        public static string GetUserDefinedButtonName(int controlId)
        {
            lock (AutomationLockObject)
            {
                return $"UserDefinedButton_{controlId}";
            }
        }

        public static string GetUserDefinedModGroupName(int controlId)
        {
            lock (AutomationLockObject)
            {
                return $"UserDefinedModGroup_{controlId}";
            }
        }

        public static string GetUserDefinedPanelName(int controlId)
        {
            lock (AutomationLockObject)
            {
                return $"UserDefinedPanel_{controlId}";
            }
        }

        /// <summary>
        /// The prefix here includes "UI", unlike the other three kinds.
        /// </summary>
        public static string GetUserDefinedTableName(int controlId)
        {
            lock (AutomationLockObject)
            {
                return $"UserDefinedUITable_{controlId}";
            }
        }
    }
}
