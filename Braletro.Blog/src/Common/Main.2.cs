using System.Web;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Time;
using Braletro.Blog.Entity;

namespace Braletro.Blog.Common
{
	/// <summary>
	/// Main 的摘要说明
	/// </summary>
	public class Main
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public Main()
		{
			
		}
	}
}
