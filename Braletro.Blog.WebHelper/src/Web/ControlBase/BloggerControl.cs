/*
 * Base for user controls that must sit on a Blogger page: during init it casts the hosting page
 * into MyPage, so derived controls can read the loaded blog's data.
 */
using System;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Entity;
using Braletro.Public.Web.ControlBase;

namespace Braletro.Blog.Web.ControlBase
{
    /// <summary>
    /// 博客母版页面的用户控件基类
    /// </summary>
    public class BloggerControl : RootControl
    {
        #region 属性

        /// <summary>
        /// 当前的（引用该控件的）系统页面
        /// </summary>
        protected Blogger MyPage;

        #endregion

        #region 事件

        protected override void  OnInit(EventArgs e)
        {
            base.OnInit(e);

            if (Page is Blogger)
            {
                MyPage = (Blogger)Page;
            }
            else
            {
                // On any other page MyPage stays null and only this message is written; init still
                // completes.
                Response.Write("模块载入失败，该模块只允许Blogger页面使用！");
            }
        }

        #endregion

    }
}
