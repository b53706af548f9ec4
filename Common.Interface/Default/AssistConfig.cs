/*
 * Implements IConfig with auto-properties only, so it stores exactly what it is given and runs no
 * checks; each string is null until set.
 */
using System;
using Common.Interface.Config;

namespace Common.Interface.Default
{
    public class AssistConfig : IConfig
    {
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
        public string FunctionVer
        {
            get;set;
        }
    }
}
