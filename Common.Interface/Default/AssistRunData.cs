/*
 * Implements IAssistRunData with auto-properties only, so it holds the state of one run and
 * applies no checks or conversions.
 */
using System;
using Common.Interface.Assist;

namespace Common.Interface.Default
{
    public class AssistRunData:IAssistRunData
    {
        public string SetupConfig
        {
            get;set;
        }
        public string Operate
        {
            get;set;
        }
        public string Index
        {
            get;set;
        }

        public string Name
        {
            get;set;
        }

        public string UrlName
        {
            get;set;
        }

        public string FunctionVer
        {
            get;set;
        }
        public string FunctionVerName
        {
            get;set;
        }
        public string Account
        {
            get;set;
        }

        public string Password
        {
            get;set;
        }

        public string Server
        {
            get;set;
        }

        public string RoleName
        {
            get;set;
        }

        public string State
        {
            get;set;
        }
        /// <summary>
        /// Starts at 0 until set; the class itself never reads or updates it.
        /// </summary>
        public int ProcessID
        {
            get;set;
        }
        /// <summary>
        /// Starts as false until set.
        /// </summary>
        public bool IsMonitor
        {
            get;set;
        }
        /// <summary>
        /// Being a DateTime, this holds DateTime.MinValue rather than null when never assigned.
        /// </summary>
        public DateTime UpdateTime
        {
            get;set;
        }

        public int RunTime
        {
            get;set;
        }

        /// <summary>
        /// Stored as a string even though an IAssistInfo type exists; no conversion happens here.
        /// </summary>
        public string AssistInfo
        {
            get;set;
        }
    }
}
