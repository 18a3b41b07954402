/*
 * Shows a featured-blog entry, chosen by the BlogStarID request parameter, together with its blog,
 * and deletes it when the administrator confirms. Page_Load checks the BlogManageBlogStarDelete
 * power on every request, then on the first request loads the entry and its blog into the two
 * entity fields. btDelete_Click reads the same parameter again and deletes by that ID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Entity;
using BlogBuss=Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Caltenix.Web;
using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Admin
{
    public partial class BlogStarDelete :BlogAdmin
    {
        #region Html控件
        /// <summary>
        /// Filled in Page_Load on the first request only; the delete handler works from the request
        /// parameter instead.
        /// </summary>
        protected Braletro.Blog.Entity.bgBlogStar BlogStarEntity;
        protected Braletro.Blog.Entity.bgBlog MyBlogEntity;
        protected Button btDelete;
        #endregion

        #region 页面处理事件
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "删除博客之星";
            if(!new MemberGroup().PowerCheck(AdminMember.MemberGroupID,new int[] {90})[0])
            {
                Handler.Error(MyTitle,CurrentUrl,RedirectUrl,
                    new PowerCheck(90));
            }
            if(!IsPostBack)
            {
                // The browser's confirm dialog returns false on Cancel, which stops the postback
                // before btDelete_Click runs.
                btDelete.Attributes.Add("onclick","return confirm('您确定要删除该博客之星的申请吗？');");

                // The ID is read from the BlogStarID parameter and converted with a lower bound of
                // 1, Int32.MaxValue and 0; the result goes straight to LoadData.
                int theBlogStarID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID",string.Empty),1,Int32.MaxValue,0);
                BlogBuss.BlogStar theBlogStar = new BlogBuss.BlogStar();
                BlogStarEntity = theBlogStar.LoadData(theBlogStarID);
                if(BlogStarEntity==null)
                {
                    Handler.Error("编辑博客之星",CurrentUrl,CurrentUrl,new System.Exception("数据不存在"));
                }
                MyBlogEntity = new BlogBuss.Blog().LoadData(BlogStarEntity.BlogID);
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID is read from the request again on postback rather than from page state,
                // so the delete acts on whatever BlogStarID the posted request carries.
                int theBlogStarID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID",string.Empty),1,Int32.MaxValue,0);
                BlogBuss.BlogStar theBlogStar = new BlogBuss.BlogStar();
                theBlogStar.Delete(theBlogStarID);
                string[] txt = new string[2];
                string[] link = new string[2];
                txt[0] = "返回博客之星管理";    link[0] = AppUrl + "/Admin/Blogger/BlogStarManage" + ExtensionName;
                txt[1] = "返回博客管理首页";    link[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Handler.Succeed("删除博客之星成功！",txt,link);
            }
            catch(System.Exception theException)
            {
                // Unlike the not-found error above, which passes CurrentUrl twice, this passes
                // RedirectUrl as the second address.
                Handler.Error("删除博客之星",CurrentUrl,RedirectUrl,theException);
            }
        }
        #endregion
    }
}
