/*
 * Holds one message: a session number, client name, int code and a raw byte payload, with Data
 * null until assigned.
 */
namespace Common.Interface.Default
{
    public class MessagePackage
    {
        public int SessionID
        {
            get;set;
        }
        public string ClientName
        {
            get;set;
        }
        public int Code
        {
            get;set;
        }
        public byte[] Data
        {
            get;set;
        }
    }
}
