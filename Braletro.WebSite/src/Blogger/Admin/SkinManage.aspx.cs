/*
 * Lets a blogger switch skins and save extra CSS. Every request first runs UpdateSkin, which acts
 * only when the request carries Action=useskin; it then stores the requested SkinPath together
 * with the blog's current SecondaryCss. The first request fills the CSS box from the blog data and
 * binds one page of skins to rpSkins through Pager, and later page changes rebind without
 * recounting. btSave stores the box's CSS while keeping the current SkinPath. Both save paths
 * check a power code first and report the result through Handler with three return links.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Wuqi.Webdiyer;

namespace Braletro.WebSite.Blogger.Admin
{
    public partial class SkinManage : BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "皮肤设置";
            // This runs before the postback check, so a skin switch request is handled on first
            // loads and on postbacks alike.
            UpdateSkin();

            if (!IsPostBack)
            {
                tbSecondaryCss.Text = MyBlogData.SecondaryCss;
                MyDataBind(true);
            }
        }

        /// <summary>
        /// ReloadRecordCount is true only on the first load; paging reuses the count already set on
        /// Pager.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Blog.BusinessRules.Skin brSkin = new Braletro.Blog.BusinessRules.Skin();
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brSkin.RecordCount();
            }
            // Rows are fetched by offset: page 3 with a page size of 10 starts at (3 - 1) * 10 =
            // 20.
            rpSkins.DataSource = brSkin.LodaDataSet((Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpSkins.DataBind();
        }


        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                //-----------------------权限检测-----------------------
                MemberGroup BaMemberGroup = new MemberGroup();
                bool[] PowerCheckResult = BaMemberGroup.PowerCheck(Member.MemberGroupID, 48);
                if (!PowerCheckResult[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(48));
                    return;
                }
                //------------------------------------------------------

                Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                // Passes the blog's existing SkinPath so that only the secondary CSS changes.
                brBlog.UpdateSkin(MyBlogData.ID, MyBlogData.SkinPath, tbSecondaryCss.Text);

                // GuideText and GuideUrl are parallel arrays, where entry i of one labels entry i
                // of the other; the three entries lead back to skin settings, the control panel
                // and the blog home.
                string[] GuideText = new string[3];
                string[] GuideUrl = new string[3];
                GuideText[0] = "返回皮肤设置";
                GuideUrl[0] = MyBloggerUrl + "/Admin/SkinManage" + ExtensionName;
                GuideText[1] = "返回控制面板";
                GuideUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                GuideText[2] = "返回博客首页";
                GuideUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Handler.Succeed("保存自定义Css成功！", GuideText, GuideUrl);
            }
            catch (Exception ex)
            {
                Handler.Error("保存自定义Css", CurrentUrl, CurrentUrl, ex);
            }
        }

        private void UpdateSkin()
        {
            // ToLower makes the action match case-insensitive, and a missing parameter reads as
            // empty and skips the whole method.
            if (Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower() == "useskin")
            {
                //-----------------------权限检测-----------------------
                MemberGroup BaMemberGroup = new MemberGroup();
                bool[] PowerCheckResult = BaMemberGroup.PowerCheck(Member.MemberGroupID, 47);
                // This check sits outside the try, so the catch below does not handle anything
                // thrown by this Handler.Error call.
                if (!PowerCheckResult[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(47));
                    return;
                }
                //------------------------------------------------------
                try
                {
                    string SkinPath = Caltenix.Web.Request.ReadParamsString("SkinPath", string.Empty);
                    Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                    // Keeps the blog's current SecondaryCss so that only the skin changes; an
                    // empty SkinPath is passed on as it is.
                    brBlog.UpdateSkin(MyBlogData.ID, SkinPath, MyBlogData.SecondaryCss);

                    string[] GuideText = new string[3];
                    string[] GuideUrl = new string[3];
                    GuideText[0] = "返回皮肤设置";
                    GuideUrl[0] = MyBloggerUrl + "/Admin/SkinManage" + ExtensionName;
                    GuideText[1] = "返回控制面板";
                    GuideUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                    GuideText[2] = "返回博客首页";
                    GuideUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                    Handler.Succeed("修改皮肤设置成功！", GuideText, GuideUrl);
                }
                catch (Exception ex)
                {
                    Handler.Error("修改皮肤设置", CurrentUrl, CurrentUrl, ex);
                }
            }
        }
    }
}
