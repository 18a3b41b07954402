/*
 * Shows one member's profile to a viewer holding power 2. The first request loads the member named
 * by MemberID and, when no face picture is stored, supplies a default chosen by Sex. It then tries
 * to build that member's blog URL. The page title carries the member's display name.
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
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Common;
using Braletro.WebSite;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.WebControls;
using Braletro.Public.Web.PageBase;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

namespace Braletro.WebSite.Public.Member
{
    /// <summary>
    /// 会员信息查看
    /// </summary>
    public class InfoView : Braletro.Public.Web.PageBase.Public
    {
        protected pbMember MemberEntity;
        protected string MemberBlogUrl;
        public InfoView()
        {
            // Set to true, whereas the admin Login page clears it.
            base.MemberPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //权限检查
            MemberGroup rMemberGroup = new MemberGroup();
            // Checked against the viewing member in base.Member, not the member being viewed.
            bool[] bPower = rMemberGroup.PowerCheck(base.Member.MemberGroupID, new int[1] { 2 });
            if (!bPower[0]) { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(2)); return; }
            //准备查看过程
            if (!base.IsPostBack)
            {
                int inMemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Member rMember = new Braletro.Public.BusinessRules.Member();
                MemberEntity = rMember.LoadData(inMemberID);
                if (MemberEntity == null) { Handler.Error("查看会员资料", base.CurrentUrl, base.RedirectUrl, new System.Exception("会员不存在")); return; }
                // Sex 1 gets ManFace, 2 gets WomanFace, and any other value gets DefaultFace; only
                // the loaded entity is changed here.
                if (string.IsNullOrEmpty(MemberEntity.Face))
                {
                    if (MemberEntity.Sex == 1) { MemberEntity.Face = Braletro.Public.Common.Dictionary.Face.ManFace; }
                    else if (MemberEntity.Sex == 2) { MemberEntity.Face = Braletro.Public.Common.Dictionary.Face.WomanFace; }
                    else { MemberEntity.Face = Braletro.Public.Common.Dictionary.Face.DefaultFace; }
                }
                // Any failure while loading the blog or building its URL is swallowed, leaving
                // MemberBlogUrl null.
                try
                {
                    Braletro.Blog.BusinessRules.Blog rBlog = new Braletro.Blog.BusinessRules.Blog();
                    MemberBlogUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(rBlog.LoadDataByMemberID(inMemberID)) + "/Default" + base.ExtensionName;
                }
                catch
                {
                }
            }
            // MemberEntity is loaded only on the first request, so on postbacks the title is not
            // set here.
            if (MemberEntity != null) { base.MyTitle = "查看 [ " + MemberEntity.DisplayName + " ] 的个人信息"; }
        }
    }
}
