/*
 * Lets a blogger apply for the blog star activity. On the first request, the blog's star record
 * decides which panel shows: the form when there is no record, phNotIsValid when the record is not
 * valid, and phIsValid when it is valid. Submitting adds a record from the image and note boxes.
 * The user then goes to a success page with three return links, or to an error page on any
 * exception.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;
using Braletro.WebSite.Blog.Blogger.Admin.UserControl;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Common;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    /// <summary>
    /// 参加博客之星
    /// </summary>
    public class PutinforBlogStar : BloggerAdmin
    {
        protected PlaceHolder phPutinfor;
        protected TextBox tbImage;
        protected TextBox tbNote;
        protected Button btEnter;
        protected PlaceHolder phNotIsValid;
        protected PlaceHolder phIsValid;

        /// <summary>
        /// 加载时执行
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //页面标题
            MyTitle = "参加博客之星";
            // These two panels are hidden on every request; on postback they stay hidden, because
            // the branch below runs only on the first request.
            phPutinfor.Visible = false;
            phNotIsValid.Visible = false;
            if (!IsPostBack)
            {
                Braletro.Blog.BusinessRules.BlogStar MyBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
                // The record is looked up by the current blog's ID; null means this blog has no
                // star record yet.
                bgBlogStar myStar = MyBlogStar.LoadDataByBlogID(MyBlogData.ID);
                if (myStar == null)
                {
                    phPutinfor.Visible = true;
                    return;
                }
                if (!myStar.IsValid)
                {
                    phNotIsValid.Visible = true;
                    return;
                }
                // This is reached only when myStar is non-null and IsValid is true.
                if (myStar.IsValid)
                {
                    phIsValid.Visible = true;
                    return;
                }
                
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btEnter_Click(object sender, EventArgs e)
        {
            // Errors from the insert are reported through Handler.Error, with the raw request URL
            // in both URL arguments.
            try
            {
                Braletro.Blog.BusinessRules.BlogStar MyBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
                // Stores the image and note text as entered, with false as the final argument.
                MyBlogStar.Add(MyBlogData.ID, tbImage.Text.ToString(), tbNote.Text.ToString(), false);
                // Parallel arrays: the title at index i labels the link at URL index i.
                string[] MyTitle = new string[3];
                string[] MyUrl = new string[3];

                MyTitle[0] = "返回博客之星";
                MyUrl[0] = MyBloggerUrl + "/Admin/PutinforBlogStar" + ExtensionName;
                MyTitle[1] = "返回控制面板";
                MyUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                MyTitle[2] = "返回博客首页";
                MyUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Handler.Succeed("已经成功的申请参加了博客之星活动！", MyTitle, MyUrl); 

            }
            catch (Exception Err)
            {
                //出错处理
                Handler.Error("申请参加博客之星", Request.RawUrl, Request.RawUrl, Err);
            }
        }
        
    }
}
