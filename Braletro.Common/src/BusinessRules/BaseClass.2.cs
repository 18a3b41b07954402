/*
 * Gives business-logic classes a data-access object, its request session and a mapping helper, all
 * built together in the constructor. NhibernateTools wraps the same DataAccess instance, so both
 * read one configuration. Dispose(bool) calls the parameterless DataAccess.Dispose, clears the
 * field and swallows any exception. A second call therefore finds the field null, and the
 * resulting exception is swallowed as well.
 */
using System;
using NHibernate;
using NHibernate.Expression;
using Braletro.Common.Entity;
using Braletro.Common.DataAccess;

namespace Braletro.Common.BusinessRules
{
    /// <summary>
    /// 业务逻辑基类
    /// </summary>
    public abstract class BaseClass
    {
        private DataAccess.DataAccess _DataAccess;
        private NhibernateTools _Nht;

        public DataAccess.DataSession DataSession;

        public DataAccess.DataAccess DataAccess
        {
            get
            {
                return _DataAccess;
            }
        }
        public NhibernateTools Nht
        {
            get
            {
                return _Nht;
            }
        }

        /// <summary>
        /// The order matters: DataSession can only be copied once DataAccess exists, and Nht is
        /// given that same instance, not a new one.
        /// </summary>
        public BaseClass()
        {
            this._DataAccess = new DataAccess.DataAccess();
            this.DataSession = this._DataAccess.DataSession;
            this._Nht = new NhibernateTools(this.DataAccess);
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~BaseClass()
        {
            // The finalizer passes false, so GC.Collect and SuppressFinalize are skipped when it
            // runs.
            this.Dispose(false);
        }

        /// <summary>
        /// 释放对象资源
        /// </summary>
        public void Dispose()
        {
            // This also passes false, so the GC calls inside Dispose(bool) run only when a caller
            // passes true explicitly.
            this.Dispose(false);
        }

        /// <summary>
        /// 释放对象资源
        /// </summary>
        /// <param name="Disposing">如果Disposing为假，是不允许Dispose的</param>
        public void Dispose(bool Disposing)
        {
            try
            {
                this.DataAccess.Dispose();
                this._DataAccess = null;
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
