/*
 * Declares a record of five readable and writable strings, including FunList and ParentKey.
 */
namespace Common.Interface.Assist
{
    public interface IAssistPrice
    {
        string ID { get; set; }
        string Name { get; set; }
        string Remark { get; set; }
        string FunList { get; set; }
        string ParentKey { get; set; }
    }
}
