/*
 * Page base that adds nothing to RootPage's pre-init handling.
 */
using System;

namespace Braletro.Public.Web.PageBase
{
    public class Public:RootPage
    {
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
        }
    }
}
