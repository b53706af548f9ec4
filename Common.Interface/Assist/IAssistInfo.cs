/*
 * Declares a record whose ID, GameAssistName and Path can be read and written, while IsMy, MyVer,
 * TopVer, ExeFile, DbFile, ExePath and ConfigFile are get-only, so callers cannot assign them
 * through this interface.
 */
namespace Common.Interface.Assist
{
    public interface IAssistInfo
    {
        string ID
        {
            get;
            set;
        }

        string GameAssistName
        {
            get;
            set;
        }

        string Path
        {
            get;
            set;
        }

        bool IsMy
        {
            get;
        }

        string MyVer
        {
            get;
        }

        string TopVer
        {
            get;
        }

        string ExeFile
        {
            get;
        }

        string DbFile
        {
            get;
        }

        string ExePath
        {
            get;
        }

        string ConfigFile
        {
            get;
        }
    }
}
