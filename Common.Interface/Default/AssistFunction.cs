/*
 * Implements IAssistFunction with four auto-properties; values are stored as given, and each
 * starts as null until assigned.
 */
using Common.Interface.Assist;

namespace Common.Interface.Default
{
    public class AssistFunction:IAssistFunction
    {
        public string ID
        {
            get;set;
        }

        public string FunName
        {
            get;set;
        }

        public string FunType
        {
            get;set;
        }

        public string ParentKey
        {
            get;set;
        }
    }
}
