/*
 * Lets an administrator edit one blog-star application. Page_Load checks permission 89 for the
 * admin's member group. On the first request it then loads the record named by the BlogStarID
 * request parameter and copies its image, notes and validity into the form. btSave_Click reads the
 * same parameter again and writes the three form values back. Both the load and the save find the
 * record only through that request parameter, so the form must post back to a URL that still
 * carries it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Common.Exception;
using Braletro.Common.Entity;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;

using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Admin
{
    public class BlogStarEdit : BlogAdmin
    {
        protected System.Web.UI.WebControls.TextBox tbImage;
        protected System.Web.UI.WebControls.TextBox tbNotes;
        protected System.Web.UI.WebControls.CheckBox cbxIsValid;
        protected System.Web.UI.WebControls.Button btSave;

        protected bgBlog MyBlogEntity;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "修改博客之星的申请资料";

            // 权限检查
            bool[] ManagerApproval =
                new MemberGroup()
                .PowerCheck(this.AdminMember.MemberGroupID, new int[] { 89 });

            // PowerCheck is given the single permission id 89, so index 0 holds its answer.
            if (ManagerApproval[0] == false)
            {
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(89));
                return;
            }

            // Fields are filled only on the first request, because Page_Load runs before
            // btSave_Click and refilling here on postback would overwrite the user's edits.
            if (this.IsPostBack == false)
            {
                int BlogStarID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID", string.Empty), 1, int.MaxValue, 0);

                Braletro.Blog.BusinessRules.BlogStar BlogStar = new Braletro.Blog.BusinessRules.BlogStar();
                bgBlogStar BlogStarData = BlogStar.LoadData(BlogStarID);

                // When no record exists for the id, the load ends here before any control is
                // filled.
                if (BlogStarData == null)
                {
                    Braletro.Common.Web.Handler.Error("编辑博客之星", this.CurrentUrl, this.CurrentUrl, new Exception("数据不存在"));
                    return;
                }

                this.MyBlogEntity = new Braletro.Blog.BusinessRules.Blog().LoadData(BlogStarData.BlogID);

                tbImage.Text = BlogStarData.Image;
                tbNotes.Text = BlogStarData.Notes;
                cbxIsValid.Checked = BlogStarData.IsValid;
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int BlogStarID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID", string.Empty), 1, int.MaxValue, 0);

                Braletro.Blog.BusinessRules.BlogStar BlogStar = new Braletro.Blog.BusinessRules.BlogStar();
                BlogStar.Update(BlogStarID, tbImage.Text, tbNotes.Text, cbxIsValid.Checked);

                string[] NaviNames = new string[2];
                string[] NaviLinks = new string[2];
                NaviNames[0] = "返回博客之星管理";
                NaviLinks[0] = this.AppUrl + "/Admin/Blogger/BlogStarManage" + this.ExtensionName;
                NaviNames[1] = "返回博客管理首页";
                NaviLinks[1] = this.AppUrl + "/Admin/Default" + this.ExtensionName;

                Braletro.Common.Web.Handler.Succeed("修改博客之星设置成功！", NaviNames, NaviLinks);
            }
            catch (Exception ex)
            {
                // Any failure in reading the id, updating or building the success page is caught
                // here and passed to the shared error handler with the redirect URL.
                Braletro.Common.Web.Handler.Error("修改博客之星设置", this.CurrentUrl, this.RedirectUrl, ex);
            }
        }
    }
}
