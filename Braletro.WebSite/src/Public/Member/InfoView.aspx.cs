/*
 * Shows a member's profile to members whose group holds power bit 2. On the first load it reads
 * MemberID from the request and loads that member. When no face picture is stored, it fills one in
 * by sex, then tries to build the URL of the member's blog home page. The page title names the
 * member once the entity is loaded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;

using Braletro.Blog.Entity;
using Braletro.Blog.Web;

namespace Braletro.WebSite.Public.Member
{
    /// <summary>
    /// InfoView 的摘要说明
    /// </summary>
    public class InfoView : Braletro.Public.Web.PageBase.Public
    {
        protected pbMember MemberEntity;
        protected string MemberBlogUrl;

        public InfoView()
        {
            // Set in the constructor, so it is already true before any page event runs.
            MemberPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!new MemberGroup().PowerCheck(Member.MemberGroupID, 2)[0])
            {
                Handler.Error(this.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(2));
                return;
            }
            if (!this.IsPostBack)
            {
                int MemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Member member = new Braletro.Public.BusinessRules.Member();
                this.MemberEntity = member.LoadData(MemberID);
                if (this.MemberEntity == null)
                {
                    Handler.Error("查看会员资料", base.CurrentUrl, base.RedirectUrl, new Exception("会员不存在"));
                    return;
                }
                if (string.IsNullOrEmpty(this.MemberEntity.Face))
                {
                    // Sex 1 picks the man face and 2 the woman face; any other value, such as 0,
                    // gets the default face.
                    if (this.MemberEntity.Sex == 1)
                    {
                        this.MemberEntity.Face = Braletro.Public.Common.Dictionary.Face.ManFace;
                    }
                    else if (this.MemberEntity.Sex == 2)
                    {
                        this.MemberEntity.Face = Braletro.Public.Common.Dictionary.Face.WomanFace;
                    }
                    else
                    {
                        this.MemberEntity.Face = Braletro.Public.Common.Dictionary.Face.DefaultFace;
                    }
                }
                // Any failure to find the member's blog is swallowed and leaves MemberBlogUrl
                // null, so a member without a blog still gets a profile page.
                try
                {
                    Braletro.Blog.BusinessRules.Blog blog = new Braletro.Blog.BusinessRules.Blog();
                    this.MemberBlogUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(blog.LoadDataByMemberID(MemberID)) + "/Default" + this.ExtensionName;
                }
                catch
                {
                }
            }
            // MemberEntity is loaded only on the first request, so on a postback this check fails
            // and the title is left as it is.
            if (this.MemberEntity != null)
            {
                this.MyTitle = "查看 [ " + this.MemberEntity.DisplayName + " ] 的个人信息";
            }
        }
    }
}
