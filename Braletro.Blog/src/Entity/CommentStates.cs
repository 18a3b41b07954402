namespace Braletro.Blog.Entity
{
	/// <summary>
	/// 博客评论状态(bgBlog.CommentState)
	/// </summary>
	public enum CommentStates : short
	{
		/// <summary>1 登录后才能评论</summary>
		NeedCheckLogin = 1,
		/// <summary>2 所有人都能评论</summary>
		All = 2
	}
}
