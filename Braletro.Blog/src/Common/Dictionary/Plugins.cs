namespace Braletro.Blog.Common.Dictionary
{
	/// <summary>
	/// 插件(Plugins.LoadDataSet的筛选值)
	/// </summary>
	public class Plugins
	{
		/// <summary>
		/// 插件状态(Enable参数)
		/// </summary>
		public enum State : short
		{
			/// <summary>1 启用</summary>
			Show = 1
		}

		/// <summary>
		/// 插件类型(UseMenuLink参数)
		/// </summary>
		public enum Type : short
		{
			/// <summary>1 在博客前台菜单显示</summary>
			Post = 1
		}
	}
}
