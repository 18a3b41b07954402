/*
 * Lets a blog owner apply a skin from a paged list and save extra custom CSS. Each request first
 * checks the Skin power for the member's group, then runs UpdateSkin, which acts only when the
 * Action parameter asks to apply a skin. The list is bound on first load and rebound by the pager
 * without recounting. Applying a skin costs 200 points from the blog owner's member record, while
 * saving CSS keeps the current skin path.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Blog.Article.BusinessRules;

using Caltenix.Web;
using Caltenix.DataType;
using Wuqi.Webdiyer;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public class SkinManage : BloggerAdmin
    {
        protected System.Web.UI.WebControls.TextBox tbSecondaryCss;
        protected System.Web.UI.WebControls.Button btSave;
        protected System.Web.UI.WebControls.Repeater rpSkins;
        protected AspNetPager Pager;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "皮肤设置";
            Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            // The check runs on every request, postbacks included, before UpdateSkin is reached.
            bool[] ActionResults = MyMemberGroup.PowerCheck(new ModuleType("Blog").TypeName, Member.MemberGroupID, (int)Blog.ActionUrl.Skin);
            if (!ActionResults[0])
            {
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Blog", (int)Blog.ActionUrl.Skin));
                return;
            }

            // Runs before the first-load binding and on every request, so a useskin request is
            // acted on whether or not it is a postback.
            UpdateSkin();

            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }
        /// <summary>
        /// Only the first load passes true; page changes pass false and keep the pager's existing
        /// RecordCount.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Blog.BusinessRules.Skin MySkin = new Braletro.Blog.BusinessRules.Skin();
            if (ReloadRecordCount)
            {
                this.Pager.RecordCount = MySkin.RecordCount();
            }
            // The offset is (CurrentPageIndex - 1) * PageSize, so page 3 at 10 per page asks for
            // 10 rows starting at row 20.
            this.rpSkins.DataSource = MySkin.LodaDataSet(
                (Pager.CurrentPageIndex - 1) * Pager.PageSize,
                Pager.PageSize);
            this.rpSkins.DataBind();
        }
        protected void Pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // Rebinding happens only when the requested page differs from the current one.
            if (this.Pager.CurrentPageIndex != e.NewPageIndex)
            {
                this.Pager.CurrentPageIndex = e.NewPageIndex;
                MyDataBind(false);
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Blog.BusinessRules.Blog MyBlog = new Braletro.Blog.BusinessRules.Blog();
                // Keeps the blog's current SkinPath and replaces only the secondary CSS with the
                // text box contents.
                MyBlog.UpdateSkin(this.MyBlogData.ID, this.MyBlogData.SkinPath, tbSecondaryCss.Text);

                string[] Text = new string[3];
                string[] Url = new string[3];
                Text[0] = "返回皮肤设置";
                Url[0] = MyBloggerUrl + "/Admin/SkinManage" + ExtensionName;
                Text[1] = "返回控制面板";
                Url[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                Text[2] = "返回博客首页";
                Url[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Handler.Succeed("保存自定义Css成功！",
                    Text, Url);
            }
            catch (Exception Exp)
            {
                Handler.Error("保存自定义Css",
                    Request.RawUrl,
                    Request.RawUrl,
                    Exp);
            }
        }
        void UpdateSkin()
        {
            // The action is lowercased, so 'UseSkin' also matches; any other value, including the
            // empty fallback, does nothing.
            string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
            switch (Action)
            {
                case "useskin":
                    try
                    {
                        Braletro.Public.BusinessRules.Member MyMember = new Public.BusinessRules.Member();
                        // Points come from the member who owns the blog; a score of 199 throws and
                        // the catch below reports it, while exactly 200 is allowed and leaves 0.
                        Braletro.Public.Entity.pbMember MemberEntity = MyMember.LoadData(MyBlogData.MemberID);
                        //检查积分
                        if (MemberEntity.Score < 200)
                        {
                            throw new Other("积分不足200，不允许更换皮肤！");
                        }

                        //写入config
                        string SkinPath = Caltenix.Web.Request.ReadParamsString("SkinPath", string.Empty);
                        Braletro.Blog.BusinessRules.Blog MyBlog = new Braletro.Blog.BusinessRules.Blog();

                        // The skin path is taken straight from the SkinPath parameter, and the
                        // existing secondary CSS is passed back unchanged.
                        MyBlog.UpdateSkin(this.MyBlogData.ID, SkinPath, this.MyBlogData.SecondaryCss);

                        //扣除积分
                        MemberEntity.Score = MemberEntity.Score - 200;
                        // Points are deducted only after the skin update returns, e.g. 350 becomes
                        // 150; an exception from either call goes to the same error handler.
                        MyMember.Update(MemberEntity);

                        //提示
                        string[] Text = new string[3];
                        string[] Url = new string[3];
                        Text[0] = "返回皮肤设置";
                        Url[0] = MyBloggerUrl + "/Admin/SkinManage" + ExtensionName;
                        Text[1] = "返回控制面板";
                        Url[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                        Text[2] = "返回博客首页";
                        Url[2] = MyBloggerUrl + "/Default" + ExtensionName;

                        Handler.Succeed("修改皮肤设置成功！",
                            Text,Url);
                    }
                    catch (Exception Exp)
                    {
                        Handler.Error("修改皮肤设置",
                    Request.RawUrl,
                    Request.RawUrl,
                            Exp);
                    }
                    break;
            }
        }
    }
}
