/*
 * Saves the blog system's settings to the site configuration store: UpdateSystemSetting pairs each
 * setting name with its value as text and passes both arrays to Config.Update in one call.
 */
using Braletro.Blog.Entity;

namespace Braletro.Blog.BusinessRules
{
    public class Main:BaseClass
    {
        /// <summary>
        /// 更新博客系统设置信息。
        /// </summary>
        public void UpdateSystemSetting(string SystemName, string BloggerPath, string PasswordEncode, string AdminMail, string Keyword, string DefaultSkin, short State, bool NewBlogger, bool PostCheck, bool SearchBody, bool GuestComment, short MaxBadWord, short PostTimeSpan, short CommentTimeSpan, short PostMaxWord, short CommentMaxWord, bool CheckCodeByActivation, bool CheckCodeByComment, short BloggerPageSize, short PostPageSize, bool CommentDesc, int MenuLinkID, int FriendLinkID)
        {
            string[] key = { "SystemName", "BloggerPath", "PasswordEncode", "AdminMail", "Keyword", "DefaultSkin", "State", "NewBlogger", "PostCheck", "SearchBody", "GuestComment", "MaxBadWord", "PostTimeSpan", "CommentTimeSpan", "PostMaxWord", "CommentMaxWord", "CheckCodeByActivation", "CheckCodeByComment", "BloggerPageSize", "PostPageSize", "CommentDesc", "MenuLinkID", "FriendLinkID" };
            string[] value = { SystemName, BloggerPath, PasswordEncode, AdminMail, Keyword, DefaultSkin, State.ToString(), NewBlogger.ToString(), PostCheck.ToString(), SearchBody.ToString(), GuestComment.ToString(), MaxBadWord.ToString(), PostTimeSpan.ToString(), CommentTimeSpan.ToString(), PostMaxWord.ToString(), CommentMaxWord.ToString(), CheckCodeByActivation.ToString(), CheckCodeByComment.ToString(), BloggerPageSize.ToString(), PostPageSize.ToString(), CommentDesc.ToString(), MenuLinkID.ToString(), FriendLinkID.ToString() };
            Braletro.Common.Config.Update(key, value);
        }
    }
}
