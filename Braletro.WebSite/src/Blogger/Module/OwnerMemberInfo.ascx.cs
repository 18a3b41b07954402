/*
 * Sidebar module that shows the blog owner's profile: it loads the member whose ID is held in the
 * current blog data, then turns age, job, avatar, hobbies and introduction into HTML snippets kept
 * in protected fields for the markup. The avatar always gets an image tag, but each other snippet
 * is set only when its source value is present, so a missing one stays null. Member text is
 * HTML-encoded before it is placed in the snippets.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Braletro.WebSite.Blogger.Module
{
	/// <summary>
	///		OwnerMemberInfo 的摘要说明。
	/// </summary>
	public class OwnerMemberInfo : Braletro.Blog.Web.ControlBase.BloggerModule
	{
		
		#region 组件成员
		protected Braletro.Public.Entity.pbMember OwnerMemberData;

		protected string AgeHtml;
		protected string WorkHtml;
		protected string FaceHtml;
		protected string LikeHtml;
		protected string IntroHtml;
		#endregion

			
		#region 事件处理
		protected void Page_Load(object sender, System.EventArgs e)
		{
			#region 0.检查标题
			// An empty module title falls back to the default profile heading.
			if(this.Title==string.Empty)
			{
				this.Title="个人档案";
			}
			#endregion
			Braletro.Public.BusinessRules.Member br=new Braletro.Public.BusinessRules.Member();
			this.OwnerMemberData=br.LoadData(this.MyPage.MyBlogData.MemberID);
			#region 赋值
			// Age is shown only when Birthday is later than ConstValue.MixDateTime; otherwise
			// AgeHtml stays null.
			if(this.OwnerMemberData.Birthday>Caltenix.DataType.ConstValue.MixDateTime)
			{
				// One year is subtracted when this year's birthday has not yet come. For example,
				// with a birthday in month 6, the current month 3 and a year difference of 34, the
				// age shows as 33.
				if(System.DateTime.Now.Month<this.OwnerMemberData.Birthday.Month||(System.DateTime.Now.Month==this.OwnerMemberData.Birthday.Month&&System.DateTime.Now.Day<this.OwnerMemberData.Birthday.Day))
				{
					this.AgeHtml="年龄："+(System.DateTime.Now.Year-(this.OwnerMemberData.Birthday.Year+1)).ToString();
					}
				else
				{
					this.AgeHtml="年龄："+(System.DateTime.Now.Year-this.OwnerMemberData.Birthday.Year).ToString();
                }
            }
			if(this.OwnerMemberData.Work!=string.Empty)
			{
				this.WorkHtml="职业："+System.Web.HttpUtility.HtmlEncode(this.OwnerMemberData.Work);
			}
			if(this.OwnerMemberData.Face.Trim()!=string.Empty)
			{
				string Width="",Height="";
				// Width and height attributes are added only for positive sizes, so a zero value
				// leaves the image at its natural size.
				if(this.OwnerMemberData.FaceWidth>0)
				{
					Width=" width=\""+this.OwnerMemberData.FaceWidth+"\"";
				}
				if(this.OwnerMemberData.FaceHeight>0)
				{
					Height=" height=\""+this.OwnerMemberData.FaceHeight+"\"";
				}
				this.FaceHtml="<img src=\""+System.Web.HttpUtility.HtmlAttributeEncode(this.OwnerMemberData.Face)+"\" alt=\"\""+Width+Height+" />";
				}
			else
			{
				// Without a custom face, a stock image is chosen by Sex: 1 and 2 each pick their
				// own image, and any other value picks the default one.
				if(this.OwnerMemberData.Sex==1)
				{
					this.FaceHtml="<img src=\""+Braletro.Public.Common.Dictionary.Face.ManFace+"\" alt=\"\" />";
					}
				else if(this.OwnerMemberData.Sex==2)
				{
					this.FaceHtml="<img src=\""+Braletro.Public.Common.Dictionary.Face.WomanFace+"\" alt=\"\" />";
					}
				else
				{
					this.FaceHtml="<img src=\""+Braletro.Public.Common.Dictionary.Face.DefaultFace+"\" alt=\"\" />";
				}
			}
			if(this.OwnerMemberData.MyLike!=string.Empty)
			{
				// Hobbies longer than 8 characters are cut to the first 8 plus "..". The cut
				// happens before encoding, so an HTML entity is never split.
				if(this.OwnerMemberData.MyLike.Length>8)
				{
					this.LikeHtml="爱好："+System.Web.HttpUtility.HtmlEncode(this.OwnerMemberData.MyLike.Substring(0,8))+"..";
					}
				else
				{
					this.LikeHtml="爱好："+System.Web.HttpUtility.HtmlEncode(this.OwnerMemberData.MyLike);
                }
            }
			if(this.OwnerMemberData.Intro!=string.Empty)
			{
				this.IntroHtml=string.Empty;
				// The introduction is cut the same way, at 80 characters.
				if(this.OwnerMemberData.Intro.Length>80)
				{
					this.IntroHtml+=System.Web.HttpUtility.HtmlEncode(this.OwnerMemberData.Intro.Substring(0,80))+"..";
					}
				else
				{
					this.IntroHtml+=System.Web.HttpUtility.HtmlEncode(this.OwnerMemberData.Intro);
                }
            }
			#endregion
		}
		#endregion

	}
}
