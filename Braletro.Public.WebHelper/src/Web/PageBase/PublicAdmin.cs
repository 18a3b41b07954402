/*
 * Page base that only sets the inherited AdminPage flag when it is constructed.
 */
using System.Web;
using System.Web.UI;

using Braletro.Common;
using Braletro.Common.Web;

using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;

namespace Braletro.Public.Web.PageBase
{
    public class PublicAdmin:Public
    {
        public PublicAdmin()
        {
            AdminPage = true;
        }
    }
}
