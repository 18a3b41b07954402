/*
 * Base for business-rule classes that gives each instance its own data access object, the
 * DataSession that object exposes, and an NhibernateTools built over it. Disposal releases the
 * data access object and drops the reference, swallowing any failure.
 */
using System;
using Braletro.Common.DataAccess;

namespace Braletro.Common.BusinessRules
{
    //业务逻辑层控制基类
    public abstract class BaseClass
    {
        //数据访问层类
        private DataAccess.DataAccess _DataAccess = null;
        //NHibernate操作类
        private NhibernateTools _Nht = null;

        //数据唯一连接类实例
        public DataSession DataSession;
        
        //数据访问层类属性
        public DataAccess.DataAccess DataAccess
        {
            get
            {
                return _DataAccess;
            }
        }
        //NHibernate操作类属性
        public NhibernateTools Nht
        {
            get
            {
                return _Nht;
            }
        }
        //构造
        public BaseClass()
        {
            _DataAccess = new DataAccess.DataAccess();
            DataSession = _DataAccess.DataSession;
            // Reads through the DataAccess property, so it must run after _DataAccess is assigned;
            // the tools and the DataSession field then share one data access object.
            _Nht = new NhibernateTools(this.DataAccess);
        }
        //解构
        ~BaseClass()
        {
            Dispose(false);
        }
        //释放资源
        public void Dispose()
        {
            Dispose(false);
        }
        //释放资源
        public void Dispose(bool Disposing)
        {
            try
            {
                // A second call finds _DataAccess null, and the resulting NullReferenceException
                // is swallowed, so repeated disposal does nothing.
                _DataAccess.Dispose();
                _DataAccess = null;
                if (Disposing)
                {
                    System.GC.Collect();
                    System.GC.SuppressFinalize(this);
                }
            }
            catch
            {
            }
        }
    }
}
