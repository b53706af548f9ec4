/*
 * Declares a record shape with string ID, FunName, FunType and ParentKey, all readable and
 * writable; AssistFunction implements it.
 */
namespace Common.Interface.Assist
{
    public interface IAssistFunction
    {
        string ID
        {
            get;
            set;
        }

        string FunName
        {
            get;
            set;
        }

        string FunType
        {
            get;
            set;
        }

        string ParentKey
        {
            get;
            set;
        }
    }
}
