/*
 * Page base that adds no behaviour of its own beyond RootPage.
 */
using System;

namespace Braletro.Public.Web.PageBase
{
    public class Public : RootPage
    {
        public Public()
        {
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
        }
    }
}
