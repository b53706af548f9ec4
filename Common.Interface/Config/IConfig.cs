/*
 * Declares seven readable and writable strings for one configuration entry; AssistConfig
 * implements it, and IAssistRunData repeats the same names without inheriting it.
 */
using System;

namespace Common.Interface.Config
{
    public interface IConfig
    {
         string Index
         {
             get;set;
         }
         string Name
         {
             get;set;
         }
         string UrlName
         {
             get;set;
         }
         string Account
         {
             get;set;
         }
         string Password
         {
             get;set;
         }
         string Server
         {
             get;set;
         }
         string FunctionVer
         {
             get;set;
         }
    }
}
