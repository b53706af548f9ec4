/*
 * Declares the state of one run, implemented by AssistRunData: configuration, account and server
 * strings plus process, monitoring and timing fields, all readable and writable.
 */
using System;

namespace Common.Interface.Assist
{
    public interface IAssistRunData
    {
        /// <summary>
        /// Every member of IConfig (Index, Name, UrlName, Account, Password, Server, FunctionVer)
        /// appears here too, but this interface does not derive from IConfig, so the two are not
        /// interchangeable by type.
        /// </summary>
        string SetupConfig
        {
            get;
            set;
        }
        string Operate
        {
            get;
            set;
        }
        string Index
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string UrlName
        {
            get;
            set;
        }

        string FunctionVer
        {
            get;
            set;
        }
        string FunctionVerName
        {
            get;
            set;
        }
        string Account
        {
            get;
            set;
        }

        string Password
        {
            get;
            set;
        }

        string Server
        {
            get;
            set;
        }

        string RoleName
        {
            get;
            set;
        }

        string State
        {
            get;
            set;
        }
        int ProcessID
        {
            get;
            set;
        }
        bool IsMonitor
        {
            get;
            set;
        }
        DateTime UpdateTime
        {
            get;
            set;
        }

        int RunTime
        {
            get;
            set;
        }

        /// <summary>
        /// Held as a plain string, not as an IAssistInfo object.
        /// </summary>
        string AssistInfo
        {
            get;
            set;
        }
    }
}
