/*
 * Success page that reads a message and two parallel arrays, one of link texts and one of URLs,
 * left in session under the ra_Succeed_ keys, and clears each key once read. Missing values become
 * a generic success message and a single link to the site home at AppSetting.AppUrl. The texts and
 * URLs are paired by index into a dictionary, and rpReturn binds to that dictionary.
 */
namespace Braletro.WebSite.Global
{
    #region using namespaces

    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Collections.Generic;
    using Braletro.Common;

    #endregion

    public class Succeed : System.Web.UI.Page
    {
        #region 变量定义

        protected string Message;
        protected string[] ReturnText;
        protected string[] ReturnUrl;
        protected Repeater rpReturn;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ra_Succeed_Message"] != null)
            {
                Message = Session["ra_Succeed_Message"].ToString();

                Session["ra_Succeed_Message"] = null;
            }
            else
            {
                Message = "未知操作成功！";
            }

            if (Session["ra_Succeed_ReturnText"] != null)
            {
                ReturnText = (string[])Session["ra_Succeed_ReturnText"];

                Session["ra_Succeed_ReturnText"] = null;
            }
            else
            {
                // The default is exactly one link text, which pairs with the one-element ReturnUrl
                // default below.
                ReturnText = new string[1];
                ReturnText[0] = "网站首页";
            }

            if (Session["ra_Succeed_ReturnUrl"] != null)
            {
                ReturnUrl = (string[])Session["ra_Succeed_ReturnUrl"];

                Session["ra_Succeed_ReturnUrl"] = null;
            }
            else
            {
                ReturnUrl = new string[1];
                ReturnUrl[0] = AppSetting.AppUrl;
            }

            Dictionary<string, string> dicReturn = new Dictionary<string, string>();
            // Pairing stops at the shorter array, so 3 texts and 2 URLs give 2 links and the third
            // text is dropped.
            for (int i = 0; i < ReturnText.Length && i < ReturnUrl.Length; i++)
            {
                // Link texts are the dictionary keys, so a repeated text makes Add throw
                // ArgumentException.
                dicReturn.Add(ReturnText[i], ReturnUrl[i]);
            }

            // The repeater gets KeyValuePair items, with the text as Key and the URL as Value.
            rpReturn.DataSource = dicReturn;
            rpReturn.DataBind();
        }
    }
}
