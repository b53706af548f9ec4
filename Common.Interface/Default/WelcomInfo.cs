/*
 * Pairs a source string with a user name; the constructor sets both, and the setters stay public.
 */
namespace Common.Interface.Default
{
   public class WelcomInfo
    {
       public WelcomInfo(string source, string username)
       {
           this.Source = source;
           this.UserName = username;
       }
       public string Source
       {
           get;
           set;
       }

       public string UserName
       {
           get;
           set;
       }
    }
}
