/*
 * Holds a service result: an int code, two messages, a DataSet for tabular rows and an untyped
 * extra value.
 */
using System.Data;

namespace Common.Interface.Default
{
    public class ServiceRetData
    {
        public int Code
        {
            get;set;
        }
        public string Message
        {
            get;set;
        }
        public string DebugMessage
        {
            get;set;
        }
        public DataSet Data
        {
            get;set;
        }
        /// <summary>
        /// Typed as object, so callers must cast to read it.
        /// </summary>
        public object OtherData
        {
            get;set;
        }
    }

}
