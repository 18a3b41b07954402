/*
 * Shows a success message with a list of return links, taking the text and link arrays from cache
 * entries keyed by the request's ID parameter. Each entry is deleted once it has been read. Any
 * missing value is replaced by a default: a generic message, or a single link to the site root.
 * The text and link arrays are then paired by index into a dictionary that feeds the rpReturn
 * repeater.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Common.Helper.Caching;
using Braletro.Common;

namespace Braletro.WebSite
{
    public class Succeed : System.Web.UI.Page
    {
        protected string Message;//提示语
        protected string[] ReturnText;//返回按钮提示
        protected string[] ReturnUrl;//返回按钮地址
        protected Repeater rpReturn;

        protected void Page_Load(object sender, EventArgs e)
        {
            // ID is only a suffix for the three cache keys, so all three lookups and deletions use
            // the same value.
            string ID = Caltenix.Web.Request.ReadParamsString("ID");

            this.Message = Cache<string>.Get("ra_Succeed_Message_" + ID);
            this.ReturnText = Cache<string[]>.Get("ra_Succeed_ReturnText_" + ID);
            this.ReturnUrl = Cache<string[]>.Get("ra_Succeed_ReturnUrl_" + ID);

            // Entries are removed right after being read, so they are used by this load and not
            // kept in the cache.
            Cache<string>.Delete("ra_Succeed_Message_" + ID);
            Cache<string[]>.Delete("ra_Succeed_ReturnText_" + ID);
            Cache<string[]>.Delete("ra_Succeed_ReturnUrl_" + ID);

            //如果Succeed是空
            if (string.IsNullOrEmpty(this.Message)) this.Message = "未知操作成功！";
            //如果ReturnText为空
            if (this.ReturnText == null)
            {
                this.ReturnText = new string[1];
                this.ReturnText[0] = "网站首页";
            }
            //如果ReturnUrl是空
            if (this.ReturnUrl == null)
            {
                this.ReturnUrl = new string[1];
                this.ReturnUrl[0] = AppSetting.AppUrl;
            }

            System.Collections.Generic.Dictionary<string, string> d = new System.Collections.Generic.Dictionary<string, string>();
            // Pairing stops at the shorter array, so three texts with two URLs give two links.
            for (int i = 0; i < this.ReturnText.Length && i < this.ReturnUrl.Length; i++)
            {
                // Dictionary.Add throws ArgumentException when two return texts are the same,
                // because the text is the key.
                d.Add(ReturnText[i], ReturnUrl[i]);
            }

            rpReturn.DataSource = d;
            rpReturn.DataBind();
        }
    }
}
