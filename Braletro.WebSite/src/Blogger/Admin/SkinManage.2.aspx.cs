/*
 * Lets a blogger apply a skin and save a custom secondary stylesheet. Every request first runs
 * UpdateSkin, which acts only when the Action parameter is useskin: it checks PowerCheck code 47,
 * stores the SkinPath parameter as the blog's skin, and keeps the current SecondaryCss. On first
 * load the text box gets SecondaryCss and rpSkins is bound one page at a time through Pager, while
 * page changes rebind without recounting. btSave_Click checks code 48 and saves the text box as
 * SecondaryCss, keeping the current SkinPath. Both updates go through Blog.UpdateSkin, and each
 * success offers the same three return links.
 */
using System;
using Caltenix;
using Braletro.Blog.Web.Controls;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.Web.Controls;

namespace Braletro.WebSite.Blogger.Admin
{
    /// <summary>
    /// SkinManage 皮肤管理
    /// </summary>
    public class SkinManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.TextBox tbSecondaryCss;
        protected System.Web.UI.WebControls.Button btSave;
        protected System.Web.UI.WebControls.Repeater rpSkins;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        /// <summary>
        /// 初始化 Page_Load 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.MyTitle = "皮肤设置";

            // UpdateSkin runs before the IsPostBack test, so a useskin request is handled on first
            // loads and on postbacks.
            UpdateSkin();

            if (!IsPostBack)
            {
                // The box is filled only on first load because Page_Load runs before btSave_Click,
                // and refilling it on a postback would overwrite the text the user typed before it
                // is saved.
                this.tbSecondaryCss.Text = this.MyBlogData.SecondaryCss;
                this.MyDataBind(true);
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Blog.BusinessRules.Skin brSkin = new Braletro.Blog.BusinessRules.Skin();
            // The total is fetched only when the caller passes true, as on first load;
            // Pager_PageChanged passes false and keeps the Pager's existing RecordCount.
            if (ReloadRecordCount)
            {
                this.Pager.RecordCount = brSkin.RecordCount();
            }
            // Subtracting 1 treats CurrentPageIndex as 1-based: with PageSize 10, page 3 starts at
            // offset (3 - 1) * 10 = 20 and asks for 10 rows.
            this.rpSkins.DataSource = brSkin.LodaDataSet((Pager.CurrentPageIndex - 1) * this.Pager.PageSize, Pager.PageSize);
            this.rpSkins.DataBind();
        }

        /// <summary>
        /// Rebinds the newly selected page without querying the skin count again.
        /// </summary>
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            this.MyDataBind(false);
        }


        /// <summary>
        /// 保存自定义Css
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                int Gid = this.Member.MemberGroupID;
                bool[] PowerCheck = brMemberGroup.PowerCheck(Gid, new int[] { 48 });
                if (!PowerCheck[0])
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(48));
                    return;
                }
                Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                // Passing the blog's current SkinPath leaves the chosen skin as it is, so only the
                // secondary CSS changes.
                brBlog.UpdateSkin(this.MyBlogData.ID, this.MyBlogData.SkinPath, this.tbSecondaryCss.Text);
                // The name and URL arrays pair by index and give Handler.Succeed links back to
                // this page, the control panel and the blog home.
                string[] NameList = new string[3];
                string[] UrlList = new string[3];
                NameList[0] = "返回皮肤设置";
                UrlList[0] = this.MyBloggerUrl + "/Admin/SkinManage" + this.ExtensionName;
                NameList[1] = "返回控制面板";
                UrlList[1] = this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName;
                NameList[2] = "返回博客首页";
                UrlList[2] = this.MyBloggerUrl + "/Default" + this.ExtensionName;

                Braletro.Common.Web.Handler.Succeed("保存自定义Css成功！", NameList, UrlList);
            }
            catch (Exception exc)
            {
                // Both URL arguments are the current page here, whereas the failed permission
                // check passes RedirectUrl as the third.
                Handler.Error("保存自定义Css", this.CurrentUrl, this.CurrentUrl, exc);
            }
        }

        /// <summary>
        /// 应用皮肤
        /// </summary>
        private void UpdateSkin()
        {
            // ToLower makes the match case-insensitive, so Action=UseSkin also applies a skin. A
            // missing Action reads as an empty string and skips the whole block.
            if (Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower() == "useskin")
            {
                Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                int Gid = this.Member.MemberGroupID;
                bool[] PowerCheck = brMemberGroup.PowerCheck(Gid, new int[] { 47 });
                if (!PowerCheck[0])
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(47));
                    return;
                }
                try
                {
                    string mySkinPath = Caltenix.Web.Request.ReadParamsString("SkinPath", string.Empty);
                    Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                    // The existing SecondaryCss is passed back so that applying a skin leaves the
                    // custom CSS unchanged.
                    brBlog.UpdateSkin(this.MyBlogData.ID, mySkinPath, this.MyBlogData.SecondaryCss);

                    string[] NameList = new string[3];
                    string[] UrlList = new string[3];
                    NameList[0] = "返回皮肤设置";
                    UrlList[0] = this.MyBloggerUrl + "/Admin/SkinManage" + this.ExtensionName;
                    NameList[1] = "返回控制面板";
                    UrlList[1] = this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName;
                    NameList[2] = "返回博客首页";
                    UrlList[2] = this.MyBloggerUrl + "/Default" + this.ExtensionName;
                    Braletro.Common.Web.Handler.Succeed("修改皮肤设置成功！", NameList, UrlList);
                }
                catch (Exception exc)
                {
                    Handler.Error("修改皮肤设置", this.CurrentUrl, this.CurrentUrl, exc);
                }
            }
        }
    }
}
