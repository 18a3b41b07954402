/*
 * Loads the album named by the AlbumID request parameter before the page is built, then runs a
 * fixed chain of checks. The album must exist, must belong to the blog loaded by the base page,
 * and must pass its viewing rules. Each failed check hands a message and a return link to the
 * common error handler, or redirects, and then returns so the later checks are skipped.
 */
namespace Braletro.Album.Web.PageBase
{
	/// <summary>
	/// 相册母板类,处理与博客其它相片相关联的数据
	/// </summary>
	public class Album : Braletro.Blog.Web.PageBase.Blogger
	{
		protected int AlbumID = 0;	//相册ID
		protected Braletro.Album.Entity.Album AlbumData = null;	//当前相册基础信息数据
				
		protected override void OnPreInit(System.EventArgs e)
		{
			//读取相册数据
			base.OnPreInit (e);

			// base.OnPreInit has already run at this point, so MyBlogData, MyBloggerUrl and
			// IsLogin are set. LoadData returning null is taken to mean the album was not found.
			this.AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID") , 1 , int.MaxValue , 0);
			this.AlbumData = new Braletro.Album.BusinessRules.Album().LoadData(this.AlbumID);
			if(this.AlbumData == null)
			{
				Braletro.Common.Web.Handler.Error(
					base.MyTitle , 
					base.CurrentUrl ,
					base.MyBloggerUrl + "/Album/Default" + base.ExtensionName ,
					new Braletro.Common.Exception.DataIsNull("相册"));
				return ;
			}
			// An album can load successfully and still be rejected here, because its BlogID must
			// match the blog this page serves.
			if(this.AlbumData.BlogID != base.MyBlogData.ID)
			{
				Braletro.Common.Web.Handler.Error(
					 base.MyTitle , 
					 base.CurrentUrl ,
					 base.MyBloggerUrl + "/Default" + base.ExtensionName ,
					 new Braletro.Common.Exception.Other("该相册不属于当前博客,不允许浏览!"));
				return ;
			}

			//浏览权限控制(非公开(如果有密码))
			if(this.AlbumData.ViewStatus==1 && !string.IsNullOrEmpty(this.AlbumData.Password) )
			{
				// The entered password is kept in session under one key per album; for example,
				// album 7 uses "album_Password_7". If there is no entry, the visitor is sent to
				// PassWordCheck with Type=album, the ID and the encoded current URL so they can
				// come back.
				if(this.Session["album_Password_" + this.AlbumData.ID] == null)
				{
					//未输入密码
					this.Response.Redirect( base.MyBloggerUrl + "/PassWordCheck" + base.ExtensionName + "?Type=album&ID=" + this.AlbumData.ID + "&Url=" + this.Server.UrlEncode(base.CurrentUrl));
					return ;
				}
				else
				{
					//输入密码验证
					if(this.Session["album_Password_" + this.AlbumData.ID].ToString() != this.AlbumData.Password)
					{
						//密码输入错误，返回输入密码界面
						this.Response.Write("<script>alert('密码输入错误！');location='" + base.MyBloggerUrl + "/PassWordCheck" + base.ExtensionName + "?Type=album&ID=" + this.AlbumData.ID + "&Url=" + this.Server.UrlEncode(base.CurrentUrl) + "'</script>");
						this.Response.End();
						return ;
					}
				}
			}

			//浏览权限控制(必须是本站会员)
			if(this.AlbumData.ViewStatus>2 && !base.IsLogin)
			{
				// Any ViewStatus above 2, such as 3 or 4, requires sign-in. Because 5 is also
				// above 2, a status-5 album must pass this check before the owner-membership check
				// below.
				Braletro.Common.Web.Handler.Error(
					base.MyTitle ,
					base.CurrentUrl ,
					base.MyBloggerUrl + "/Album/Default" + base.ExtensionName ,
					new Braletro.Common.Exception.Other("此相册必须是本站会员登录后才可以浏览."));
				return ;
			}

			//浏览权限控制(博客主人的会员(必须是本站会员并是本博客好友))
			if(this.AlbumData.ViewStatus==5)
			{
				// Status 5 also requires IsBlogOwnerMember on top of sign-in.
				if(!base.IsBlogOwnerMember)
				{
					Braletro.Common.Web.Handler.Error(
						base.MyTitle ,
						base.CurrentUrl ,
						base.MyBloggerUrl + "/Album/Default" + base.ExtensionName ,
						new Braletro.Common.Exception.Other("私人相册,不允许浏览."));
				}
			}
		}
	}
}
