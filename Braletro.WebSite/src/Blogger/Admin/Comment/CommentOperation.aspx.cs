/*
 * Confirms and then applies a delete or an approval to a set of comments for one module type.
 * Page_Load resolves the module from ModuleTypeName, maps the Action parameter to the text shown
 * to the user and checks the module's comment power bit. On the first request it also lists the
 * requested comments in the repeater once IsMyBlogComments accepts them. btEnter_Click reads the
 * same request parameters again, repeats the IsMyBlogComments check and calls Delete or Checkup on
 * the whole set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Entity;
using Braletro.Common.Web;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Blogger.Admin.Comment
{
	public class CommentOperation : Braletro.Blog.Web.PageBase.BloggerAdmin
	{
		protected System.Web.UI.HtmlControls.HtmlForm MainForm;
		protected System.Web.UI.WebControls.Repeater rpComment;
		protected System.Web.UI.WebControls.Button btEnter;
		
		protected Braletro.Common.ModuleType MyModuleType;
		/// <summary>
		/// btEnter_Click reads ActionText but never sets it; it still has a value there because
		/// Page_Load sets it and runs before control events on the postback.
		/// </summary>
		public string ActionText;
		

		protected void Page_Load(object sender, EventArgs e)
		{
			MyModuleType=Braletro.Common.ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
			if (MyModuleType == null)
			{
				Handler.Error("系统错误", this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
			}
			else{
				
			// Action is lowercased, so "Delete" and "delete" both match. Anything other than
			// delete or checkup is refused before the power check.
			string CommentAction=Caltenix.Web.Request.ReadParamsString("Action",string.Empty).ToLower();

			if (CommentAction == "delete")
			{
				ActionText = "删除";
			}
			else if (CommentAction == "checkup")
			{
				ActionText = "审核";
			}
			else
			{
				Handler.Error("评论处理", this.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("未知的操作请求！"));
				return ;
			}

			MyTitle = ActionText + "评论";

			Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new MemberGroup();
			
			int MemberGroupID = Member.MemberGroupID;
                        // The single-element array asks PowerCheck about this module's own comment
                        // bit, so different modules can require different rights; index 0 holds
                        // that bit's result.
                        int[] MemberGroupPowerBit ={ MyModuleType.Comment_PowerBit};

			bool[] PowerCheck = MyMemberGroup.PowerCheck(MemberGroupID,MemberGroupPowerBit);
			if(!PowerCheck[0])
			{
                                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(MyModuleType.Comment_PowerBit));
				return ;
			}

			if (!IsPostBack)
			{
				string StrCommentIDs = Caltenix.Web.Request.ReadParamsString("CommentID",string.Empty);
                                // CommentID is a comma-separated list. For example, "5,9" splits
                                // into two strings that are converted into the array passed to
                                // IsMyBlogComments and LoadDataSet.
                                int[] CommentIDs = Caltenix.DataType.Convert.ToInt32(StrCommentIDs.Split(new char[1] { ',' }), 1, int.MaxValue, 0);	//获取评论ID

				if (CommentIDs.Length < 1)
				{
					Handler.Error("评论" + ActionText, this.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("评论ID错误！"));
					return ;
				}

				Braletro.Public.BusinessRules.Comment MyComment=new Braletro.Public.BusinessRules.Comment();
				if (!IsMyBlogComments(CommentIDs))
				{
					Handler.Error("评论" + ActionText, this.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("评论ID错误！"));
					return ;
				}

				this.rpComment.DataSource = MyComment.LoadDataSet(CommentIDs);
				this.rpComment.DataBind();
			
			}
			}
		}

		protected void btEnter_Click(object sender, EventArgs e)
		{
			try
			{

				// The IDs are read again from the request rather than taken from the repeater, so
				// the set that is checked and acted on is the one in the request.
				string StrCommentIDs = Caltenix.Web.Request.ReadParamsString("CommentID",string.Empty);
                                int[] CommentIDs = Caltenix.DataType.Convert.ToInt32(StrCommentIDs.Split(new char[1] { ',' }), 1, int.MaxValue, 0);	//获取评论ID

				string CommentAction=Caltenix.Web.Request.ReadParamsString("Action",string.Empty).ToLower();

				Braletro.Public.BusinessRules.Comment MyComment=new Braletro.Public.BusinessRules.Comment();
				if (!IsMyBlogComments(CommentIDs))
				{
					throw new Exception("评论ID错误！");
				}

				if (CommentAction == "delete")
				{
					MyComment.Delete(CommentIDs);
				}
				else if (CommentAction == "checkup")
				{
					MyComment.Checkup(CommentIDs);
				}
				else
				{
					Handler.Error("评论" + this.ActionText, this.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("未知的操作请求！"));
					return ;
				}
				
				string[] Operatext ={"返回评论管理", "返回控制面板", "返回博客首页" };
				// The first link returns to comment management for the same module through its
				// TypeName.
				string[] Operaling ={base.MyBloggerUrl+"/Admin/Comment/CommentManage"+base.ExtensionName+"?ModuleTypeName="+MyModuleType.TypeName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };

				
				Handler.Succeed("评论" + this.ActionText+"成功！", Operatext, Operaling);

			}
			catch (Exception ex)
			{
				Handler.Error("评论" + this.ActionText, this.CurrentUrl, this.CurrentUrl, ex);
				return ;
			}
		}
	}
}
