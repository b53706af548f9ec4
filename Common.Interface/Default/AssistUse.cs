/*
 * Extends AssistUseBase with UserToken, ConfigFile and ConfigID strings, all plain auto-properties
 * that start null.
 */
using Common.Interface;

namespace Common.Interface.Default
{
    public class AssistUse:AssistUseBase
    {
        public string UserToken
        {
            get;set;
        }
        public string ConfigFile
        {
            get;set;
        }
        public string ConfigID
        {
            get;set;
        }
    }
}
