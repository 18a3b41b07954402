/*
 * The MySQL 5 dialect with HQL count() typed as Int32, as NHibernate 1.x returned it: the
 * business rules unbox SELECT COUNT(*) results with (int). web.config names this class as the
 * dialect.
 */
using NHibernate.Dialect.Function;

namespace Braletro.Common.DataAccess
{
    public class MySQL5Dialect : NHibernate.Dialect.MySQL5Dialect
    {
        public MySQL5Dialect()
        {
            RegisterFunction("count", new ClassicCountFunction());
        }
    }
}
