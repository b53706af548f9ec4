/*
 * Holds the fields shared by AssistUse and AssistUseTask: account, platform, server and role data
 * as plain string auto-properties with no checks.
 */
using Common.Interface;

namespace Common.Interface.Default
{
    public class AssistUseBase
    {

        public string GameAssistName
        {
            get;set;
        }
        public string UserName
        {
            get;set;
        }

        public string Password
        {
            get;set;
        }

        public string PlatForm
        {
            get;set;
        }

        public string Account
        {
            get;set;
        }

        public string RoleName
        {
            get;set;
        }

        /// <summary>
        /// RoleLevel and Targetlevel are strings, so any numeric comparison needs parsing by the
        /// caller.
        /// </summary>
        public string RoleLevel
        {
            get;set;
        }

        public string Targetlevel
        {
            get;set;
        }

        public string Server
        {
            get;set;
        }
        public string FunctionVer
        {
            get;set;
        }
    }
}
