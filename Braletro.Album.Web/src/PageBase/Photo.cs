/*
 * Extends the album checks to a single photo. The base album page loads and checks the album
 * first; then the photo named by PhotoID is loaded and must exist and belong to that album. The
 * photo then goes through the same viewing rules as the album, but with its own session key. A
 * visitor therefore has to satisfy both the album's rules and the photo's rules.
 */
using System;

namespace Braletro.Album.Web.PageBase
{
	/// <summary>
	/// 相片母板类（处理与相片相关的数据）
	/// </summary>
	public class Photo:Album
	{
		/// <summary>
		/// Business-rules object that OnPreInit uses to load the photo.
		/// </summary>
		protected Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

		protected string ViewStatusDisplay;
		protected string DescriptionDisplay;
		protected string ChannelDisplay;
		protected string[] Tags=null;
		protected Braletro.Album.Entity.Photo PhotoData;

		protected override void OnPreInit(EventArgs e)
		{
			//验证参数正确性
			base.OnPreInit (e);

			int PhotoID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PhotoID") , 1 , int.MaxValue , 0);

			this.PhotoData = this.brPhoto.LoadData(PhotoID);
			if(this.PhotoData == null)
			{
				Braletro.Common.Web.Handler.Error(
					base.MyTitle , 
					base.CurrentUrl ,
					base.MyBloggerUrl + "/Album/Default" + base.ExtensionName ,
					new Braletro.Common.Exception.DataIsNull("相片"));
				return ;
			}

			// When the photo belongs to a different album, the return link points to that album.
			// For example, a photo with AlbumID 12 links to /Album/12/Default plus the extension.
			if(this.PhotoData.AlbumID != this.AlbumData.ID)
			{
				Braletro.Common.Web.Handler.Error(
					base.MyTitle ,
					base.CurrentUrl ,
					base.MyBloggerUrl + "/Album/" + this.PhotoData.AlbumID + "/Default" + base.ExtensionName ,
					new Braletro.Common.Exception.Other("相片不属于当前相册,不允许浏览!"));
				return ;
			}

			//浏览权限控制(非公开(如果有密码))
			if(this.PhotoData.ViewStatus==1 && !string.IsNullOrEmpty(this.PhotoData.Password) )
			{
				// The session key is per photo; for example, photo 40 uses "photo_Password_40".
				// This key is separate from the album key, so unlocking an album does not unlock
				// its password-protected photos.
				if(this.Session["photo_Password_" + this.PhotoData.ID] == null)
				{
					//未输入密码
					this.Response.Redirect( base.MyBloggerUrl + "/PassWordCheck" + base.ExtensionName + "?Type=photo&ID=" + this.PhotoData.ID + "&Url=" + this.Server.UrlEncode(base.CurrentUrl));
					return ;
				}
				else
				{
					//输入密码验证
					if(this.Session["photo_Password_" + this.PhotoData.ID].ToString() != this.PhotoData.Password)
					{
						//密码输入错误，返回输入密码界面
						this.Response.Write("<script>alert('密码输入错误！');location='" + base.MyBloggerUrl + "/PassWordCheck" + base.ExtensionName + "?Type=photo&ID=" + this.PhotoData.ID + "&Url=" + this.Server.UrlEncode(base.CurrentUrl) + "'</script>");
						this.Response.End();
						return ;
					}
				}
			}
			//浏览权限控制(必须是本站会员)
			if(this.PhotoData.ViewStatus>2 && !base.IsLogin)
			{
				// This uses the same threshold as the album check: any photo ViewStatus above 2
				// requires sign-in, and the message shown is the album's message.
				Braletro.Common.Web.Handler.Error(
					base.MyTitle ,
					base.CurrentUrl ,
					base.MyBloggerUrl + "/Album/Default" + base.ExtensionName ,
					new Braletro.Common.Exception.Other("此相册必须是本站会员登录后才可以浏览."));
				return ;
			}

			//浏览权限控制(博客主人的会员(必须是本站会员并是本博客好友))
			if(this.PhotoData.ViewStatus==5)
			{
				// Status-5 photos need owner membership in addition to the sign-in that the check
				// above already required.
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
