/*
 * Shows the result of a completed operation. It reads a message and two link arrays from a cache,
 * under keys built from the ID request parameter, and deletes those entries so each result is read
 * only once. It fills in defaults for anything missing, then pairs texts and URLs by position into
 * a dictionary bound to the rpReturn repeater.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Common.Helper.Caching;
using Braletro.Common;
using Caltenix.Web;

namespace Braletro.WebSite
{
	/// <summary>
	/// 成功提示页面
	/// </summary>
    public class Succeed : System.Web.UI.Page
    {
        protected string Message;
        protected string[] ReturnText;
        protected string[] ReturnUrl;

        protected Repeater rpReturn;

        // 页面加载事件
        protected void Page_Load(object sender, EventArgs e)
		{
            // 获取操作结果信息
            string id = Caltenix.Web.Request.ReadParamsString("ID");
            Message = Cache<string>.Get("ra_Succeed_Message_" + id);
            ReturnText = Cache<string[]>.Get("ra_Succeed_ReturnText_" + id);
            ReturnUrl = Cache<string[]>.Get("ra_Succeed_ReturnUrl_" + id);
            Cache<string>.Delete("ra_Succeed_Message_" + id);
            Cache<string[]>.Delete("ra_Succeed_ReturnText_" + id);
            Cache<string[]>.Delete("ra_Succeed_ReturnUrl_" + id);

            // 给提示信息赋予默认值
            if (string.IsNullOrEmpty(Message))
                Message = "未知操作成功！";
            if (ReturnText == null)
            {
                ReturnText = new string[] { "网站首页" };
            }
            if (ReturnUrl == null)
            {
                ReturnUrl = new string[] { AppSetting.AppUrl };
            }

            // 给转向链接集合赋予默认值
            Dictionary<string, string> dicReturn = new Dictionary<string, string>();
            // Pairing stops at the shorter array, so an extra text or URL is dropped. Two
            // identical link texts would make Dictionary.Add throw, because texts are the
            // dictionary keys.
            for (int i = 0; i < ReturnText.Length && i < ReturnUrl.Length; i++)
            {
                dicReturn.Add(ReturnText[i], ReturnUrl[i]);
            }
            rpReturn.DataSource = dicReturn;
            rpReturn.DataBind();
        }
    }
}
