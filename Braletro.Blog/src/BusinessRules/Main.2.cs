using Caltenix; 
using Caltenix.UI.Web;
using Braletro.Common;
using Braletro.Common.ConstCollection.DateTime;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Paging;
using Braletro.Blog.Common.Types;

namespace Braletro.Blog.BusinessRules
{
    /// <summary>
    /// Main 。
    /// </summary>
    public class Main : BaseClass
    {
    }
}
