using System;
using System.Data ;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching ;
using System.Web ;
using NHibernate;


namespace Braletro.Common
{
	/// <summary>
	/// PowerList 的摘要说明。
	/// </summary>
	public class PowerList
	{
		// Power bits named by the site pages (see PowerList.config): entering the blogger control
		// panel (its master page; the bit of managing one's own blog), editing a member's blog
		// settings (blogger management), deleting members and moving them to another group
		// (member management).
		public const int AllowEnterAdminManage = 12;
		public const int AllowEdit_BloggerSetting = 84;
		public const int DeleteAllMember = 80;
		public const int MoveAllMemberToOtherMemberGroup = 80;

		/// <summary>
		/// 获取PowerList
		/// </summary>
		/// <returns>PowerList</returns>
        public static DataSet LoadDataSet()
        {
            DataSet ObjDataSet = null;
            if (AppSetting.CacheLevel > 1)
            {
                ObjDataSet = Braletro.Common.Helper.Caching.Cache<DataSet>.Get(AppSetting.CacheName + "_PowerList");
            }
            if (ObjDataSet == null)
            {
                string PowerListFile = AppSetting.AppPath + "\\Common\\Config\\PowerList.config";
                ObjDataSet = new DataSet("PowerList");
                DataTable ObjDataTable = ObjDataSet.Tables.Add("PowerList");
                ObjDataTable.Columns.Add("PowerBit", typeof(int));
                ObjDataTable.Columns.Add("ParentPower", typeof(int));
                ObjDataTable.Columns.Add("Name", typeof(string));
                ObjDataTable.Columns.Add("Description", typeof(string));
                ObjDataSet.ReadXml(PowerListFile, XmlReadMode.IgnoreSchema);
                
                if (AppSetting.CacheLevel > 1)
                {
                    Cache<DataSet>.Insert(AppSetting.CacheName + "_PowerList", ObjDataSet, new Cache.CacheDependency(PowerListFile), Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable, null);
                }
            }
            return ObjDataSet;
        }



    }
}
