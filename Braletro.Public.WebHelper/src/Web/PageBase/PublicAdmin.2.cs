/*
 * Variant of Public whose constructor sets AdminPage to true.
 */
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
