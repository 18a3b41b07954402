/*
 * Wraps one NHibernate ISession behind a nested open count, so several callers can each Open and
 * Close around their own work while sharing one underlying session and connection. Open opens or
 * reconnects the inner session only when needed. Close disconnects and closes it only when the
 * count falls back to zero or a forced close is asked for. Every ISession member is forwarded
 * through the private Session property, which refuses access unless the inner session exists and
 * is connected, and data-touching calls bump a counter. The other counters record openings,
 * reconnects and closings for inspection and do not steer any behaviour.
 */
using System;
using System.Data;
using NHibernate;
using NHibernate.Type;
using NHibernate.Engine;
using NHibernate.SqlCommand;

namespace Braletro.Common.DataAccess
{
    //数据唯一连接类,支持多次连接与关闭而不影响数据操作
    public class DataSession:ISession 
    {
        //ISessionFactory
        private ISessionFactory _SessionFactory=null;
        //ISession
        private ISession _Session=null;
        //Open的次数
        private int _OpenCount=0;
        //数据库操作连接次数
        private int _ExecuteCount=0;
        //Close的次数
        private int _CloseCount=0;
        //数据库连接次数
        private int _DataConnectedCount=0;
        //数据库断开次数
        private int _DataDisconnectCount=0;
        //当前Session
        private ISession Session
        {
            get
            {
                // Both conditions must hold, so a session that was closed, or disconnected by the
                // final Close, is rejected. Every forwarded member below therefore throws
                // System.Exception outside an Open/Close pair, and IsOpen and IsConnected throw
                // too rather than returning false.
                if (_Session != null && _Session.IsConnected)
                {
                    return _Session;
                }
                else
                {
                    throw new System.Exception("还没有进行Open操作，不允许使用Session对象！");
                }
            }
        }
        //Open的次数
        public int OpenCount
        {
            get
            {
                return _OpenCount;
            }
        }
        //数据库操作连接次数
        public int ExecuteCount
        {
            get 
            {
                // Counts calls to the forwarded load, get, find, enumerate, save, update and
                // delete members; query creation, filtering, flushing and transaction calls are
                // not counted.
                return _ExecuteCount;
            }
        }
        //Close的次数
        public int CloseCount
        {
            get
            {
                // Raised only when Close actually closes the inner session, in the same step that
                // raises DataDisconnectCount.
                return _CloseCount;
            }
        }
        //数据库连接次数
        public int DataConnectedCount
        {
            get
            {
                // Raised once for each OpenSession or Reconnect that Open performs; a Reconnect
                // called directly through the wrapper is not counted here.
                return _DataConnectedCount;
            }
        }
        //数据库断开次数
        public int DataDisconnectCount
        {
            get
            {
                return _DataDisconnectCount;
            }
        }
        public DataSession(ISessionFactory SessionFactory)
        {
            // The factory is only kept here; Open uses it to create the inner session, so no
            // session exists until the first Open.
            _SessionFactory = SessionFactory;
        }
        public void Open()
        {
            // Example: Open, Open, Close, Close moves the count through 1, 2, 1 and 0; the first
            // Open, or any Open after a forced close or Dispose, creates a session and only the
            // last Close ends it.
            _OpenCount++;
            if (_OpenCount == 1 || _Session == null || _Session.IsOpen == false)
            {
                // A fresh session is needed when none exists yet or the previous one was closed by
                // Close or Dispose.
                if (_Session == null || _Session.IsOpen==false)
                {
                    _Session = _SessionFactory.OpenSession();
                    _DataConnectedCount++;
                }
                else if (_Session.IsOpen && _Session.IsConnected == false)
                {
                    // An open but disconnected session is reused by reconnecting it instead of
                    // opening another.
                    _Session.Reconnect();
                    _DataConnectedCount++;
                }
            }
            else
            {
                // Nested opens on a live session only restore a dropped connection on it.
                if (_Session.IsOpen && _Session.IsConnected == false)
                {
                    _Session.Reconnect();
                    _DataConnectedCount++;
                }
            }
        }
        public void Close()
        {
            // The default close releases the session only when this call brings the open count to
            // zero.
            Close(false);
        }
        public void Close(bool CloseSession)
        {
            // The count stops at zero, so an extra Close cannot push it negative and the next Open
            // still counts as the first.
            if (_OpenCount > 0)
            {
                _OpenCount--;
            }
            // CloseSession closes the inner session even while the count is above zero; the
            // IsConnected check skips a session that is already closed or disconnected, so a
            // repeated close does nothing.
            if ((CloseSession || OpenCount == 0) && _Session != null && _Session.IsConnected)
            {
                // Disconnecting and closing happen together here, and each bumps its own counter.
                _Session.Disconnect();
                _DataDisconnectCount++;
                _Session.Close();
                _CloseCount++;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        public void Dispose(bool Disposing)
        {
            // Any failure during release, such as a missing inner session, is swallowed, so this
            // method never throws.
            try
            {
                // Only the true path releases anything. It forces the close whatever the count,
                // then disposes and drops the inner session so that a later first Open builds a
                // new one. Last, it forces a collection and suppresses finalization.
                if (Disposing)
                {
                    Close(true);
                    _Session.Dispose();
                    _Session = null;
                    System.GC.Collect();
                    System.GC.SuppressFinalize(this);
                }
            }
            catch
            {
            }
        }

        #region ISession 成员
        /// <summary>
        /// Transactions begin on the one inner session shared by every nested caller between the
        /// first Open and the last Close.
        /// </summary>
        public ITransaction BeginTransaction(System.Data.IsolationLevel isolationLevel)
        {
            return Session.BeginTransaction(isolationLevel);
        }
        public ITransaction BeginTransaction()
        {
            return Session.BeginTransaction();
        }
        public void CancelQuery()
        {
            Session.CancelQuery();
        }
        public void Clear()
        {
            Session.Clear();
        }
        /// <summary>
        /// Implemented explicitly because the public void Close cannot differ only by return type.
        /// Calling Close through an ISession reference closes the inner session directly and leaves
        /// the open count and all counters untouched.
        /// </summary>
        System.Data.IDbConnection ISession.Close()
        {
            return Session.Close();
        }
        public System.Data.IDbConnection Connection
        {
            get { return Session.Connection; }
        }
        public bool Contains(object obj)
        {
            return Session.Contains(obj);
        }
        public ICriteria CreateCriteria(Type persistentClass)
        {
            return Session.CreateCriteria(persistentClass);
        }
        public IQuery CreateFilter(object collection, string queryString)
        {
            return Session.CreateFilter(collection,queryString);
        }
        public IQuery CreateQuery(string queryString)
        {
            return Session.CreateQuery(queryString);
        }
        public IQuery CreateSQLQuery(string sql, string[] returnAliases, Type[] returnClasses)
        {
            ISQLQuery q = Session.CreateSQLQuery(sql);
            for (int i = 0; i < returnAliases.Length; i++)
            {
                q.AddEntity(returnAliases[i], returnClasses[i]);
            }
            return q;
        }
        public IQuery CreateSQLQuery(string sql, string returnAlias, Type returnClass)
        {
            return Session.CreateSQLQuery(sql).AddEntity(returnAlias, returnClass);
        }
        public int Delete(string query, object[] values, IType[] types)
        {
            // Each data-touching forward bumps ExecuteCount before delegating, so the count also
            // includes calls that then throw.
            _ExecuteCount++;
            return Session.Delete(query, values, types);
        }
        public int Delete(string query, object value, IType type)
        {
            _ExecuteCount++;
            return Session.Delete(query, value, type);
        }
        public int Delete(string query)
        {
            _ExecuteCount++;
            return Session.Delete(query);
        }
        public void Delete(object obj)
        {
            _ExecuteCount++;
            Session.Delete(obj);
        }
        /// <summary>
        /// Disconnect passes straight through without touching the open count. Afterwards every
        /// forwarded member throws until Open reconnects, and Close will not close the session
        /// because it is no longer connected.
        /// </summary>
        public System.Data.IDbConnection Disconnect()
        {
            return Session.Disconnect();
        }
        public System.Collections.IEnumerable Enumerable(string query, object[] values, IType[] types)
        {
            _ExecuteCount++;
            return SetParameters(Session.CreateQuery(query), values, types).Enumerable();
        }
        public System.Collections.IEnumerable Enumerable(string query, object value, IType type)
        {
            _ExecuteCount++;
            return Session.CreateQuery(query).SetParameter(0, value, type).Enumerable();
        }
        public System.Collections.IEnumerable Enumerable(string query)
        {
            _ExecuteCount++;
            return Session.CreateQuery(query).Enumerable();
        }
        public void Evict(object obj)
        {
            Session.Evict(obj);
        }
        public System.Collections.ICollection Filter(object collection, string filter, object[] values, IType[] types)
        {
            return SetParameters(Session.CreateFilter(collection, filter), values, types).List();
        }
        public System.Collections.ICollection Filter(object collection, string filter, object value, IType type)
        {
            return Session.CreateFilter(collection, filter).SetParameter(0, value, type).List();
        }
        public System.Collections.ICollection Filter(object collection, string filter)
        {
            return Session.CreateFilter(collection, filter).List();
        }
        public System.Collections.IList Find(string query, object[] values, IType[] types)
        {
            _ExecuteCount++;
            return SetParameters(Session.CreateQuery(query), values, types).List();
        }
        public System.Collections.IList Find(string query, object value, IType type)
        {
            _ExecuteCount++;
            return Session.CreateQuery(query).SetParameter(0, value, type).List();
        }
        public System.Collections.IList Find(string query)
        {
            _ExecuteCount++;
            return Session.CreateQuery(query).List();
        }
        public void Flush()
        {
            Session.Flush();
        }
        public FlushMode FlushMode
        {
            get
            {
                return Session.FlushMode;
            }
            set
            {
                Session.FlushMode = value;
            }
        }
        public object Get(Type clazz, object id, LockMode lockMode)
        {
            _ExecuteCount++;
            return Session.Get(clazz, id, lockMode);
        }
        public object Get(Type clazz, object id)
        {
            _ExecuteCount++;
            return Session.Get(clazz, id);
        }
        public LockMode GetCurrentLockMode(object obj)
        {
            return Session.GetCurrentLockMode(obj);
        }
        public object GetIdentifier(object obj)
        {
            _ExecuteCount++;
            return Session.GetIdentifier(obj);
        }
        public IQuery GetNamedQuery(string queryName)
        {
            return Session.GetNamedQuery(queryName);
        }
        public bool IsConnected
        {
            get { return Session.IsConnected; }
        }
        public bool IsDirty()
        {
            return Session.IsDirty();
        }
        public bool IsOpen
        {
            get { return Session.IsOpen; }
        }
        public void Load(object obj,object id)
        {
            _ExecuteCount++;
            Session.Load(obj, id);
        }
        public object Load(Type theType, object id)
        {
            _ExecuteCount++;
            return Session.Load(theType, id);
        }
        public object Load(Type theType, object id, LockMode lockMode)
        {
            _ExecuteCount++;
            return Session.Load(theType, id, lockMode);
        }
        public void Lock(object obj, LockMode lockMode)
        {
            Session.Lock(obj, lockMode);
        }
        public void Reconnect(System.Data.IDbConnection connection)
        {
            Session.Reconnect(connection);
        }
        public void Reconnect()
        {
            Session.Reconnect();
        }
        public void Refresh(object obj, LockMode lockMode)
        {
            Session.Refresh(obj, lockMode);
        }
        public void Refresh(object obj)
        {
            Session.Refresh(obj);
        }
        public void Replicate(object obj, ReplicationMode replicationMode)
        {
            Session.Replicate(obj, replicationMode);
        }
        public void Save(object obj, object id)
        {
            _ExecuteCount++;
            Session.Save(obj, id);
        }
        public object Save(object obj)
        {
            _ExecuteCount++;
            return Session.Save(obj);
        }
        public void SaveOrUpdate(object obj)
        {
            _ExecuteCount++;
            Session.SaveOrUpdate(obj);
        }
        public Object SaveOrUpdateCopy(object obj, object id)
        {
            _ExecuteCount++;
            return Session.SaveOrUpdateCopy(obj, id);
        }
        public Object SaveOrUpdateCopy(object obj)
        {
            _ExecuteCount++;
            return Session.SaveOrUpdateCopy(obj);
        }
        /// <summary>
        /// Returns the inner session's factory, so it is reachable only while connected; the
        /// factory passed to the constructor is held separately.
        /// </summary>
        public ISessionFactory SessionFactory
        {
            get { return Session.SessionFactory; }
        }
        public ITransaction Transaction
        {
            get { return Session.Transaction; }
        }
        public void Update(object obj, object id)
        {
            _ExecuteCount++;
            Session.Update(obj, id);
        }
        public void Update(object obj)
        {
            _ExecuteCount++;
            Session.Update(obj);
        }
        // Positional parameters of the 1.x Find/Enumerable/Filter overloads.
        private static IQuery SetParameters(IQuery query, object[] values, IType[] types)
        {
            for (int i = 0; i < values.Length; i++)
            {
                query.SetParameter(i, values[i], types[i]);
            }
            return query;
        }
        public EntityMode ActiveEntityMode
        {
            get { return Session.ActiveEntityMode; }
        }
        public CacheMode CacheMode
        {
            get { return Session.CacheMode; }
            set { Session.CacheMode = value; }
        }
        public ICriteria CreateCriteria<T>() where T : class
        {
            return Session.CreateCriteria<T>();
        }
        public ICriteria CreateCriteria<T>(string alias) where T : class
        {
            return Session.CreateCriteria<T>(alias);
        }
        public ICriteria CreateCriteria(Type persistentClass, string alias)
        {
            return Session.CreateCriteria(persistentClass, alias);
        }
        public ICriteria CreateCriteria(string entityName)
        {
            return Session.CreateCriteria(entityName);
        }
        public ICriteria CreateCriteria(string entityName, string alias)
        {
            return Session.CreateCriteria(entityName, alias);
        }
        public IMultiCriteria CreateMultiCriteria()
        {
            return Session.CreateMultiCriteria();
        }
        public IMultiQuery CreateMultiQuery()
        {
            return Session.CreateMultiQuery();
        }
        public ISQLQuery CreateSQLQuery(string queryString)
        {
            return Session.CreateSQLQuery(queryString);
        }
        public bool DefaultReadOnly
        {
            get { return Session.DefaultReadOnly; }
            set { Session.DefaultReadOnly = value; }
        }
        public void Delete(string entityName, object obj)
        {
            _ExecuteCount++;
            Session.Delete(entityName, obj);
        }
        public void DisableFilter(string filterName)
        {
            Session.DisableFilter(filterName);
        }
        public IFilter EnableFilter(string filterName)
        {
            return Session.EnableFilter(filterName);
        }
        public object Get(string entityName, object id)
        {
            _ExecuteCount++;
            return Session.Get(entityName, id);
        }
        public T Get<T>(object id)
        {
            _ExecuteCount++;
            return Session.Get<T>(id);
        }
        public T Get<T>(object id, LockMode lockMode)
        {
            _ExecuteCount++;
            return Session.Get<T>(id, lockMode);
        }
        public IFilter GetEnabledFilter(string filterName)
        {
            return Session.GetEnabledFilter(filterName);
        }
        public string GetEntityName(object obj)
        {
            return Session.GetEntityName(obj);
        }
        public ISession GetSession(EntityMode entityMode)
        {
            return Session.GetSession(entityMode);
        }
        public ISessionImplementor GetSessionImplementation()
        {
            return Session.GetSessionImplementation();
        }
        public bool IsReadOnly(object entityOrProxy)
        {
            return Session.IsReadOnly(entityOrProxy);
        }
        public object Load(string entityName, object id)
        {
            _ExecuteCount++;
            return Session.Load(entityName, id);
        }
        public object Load(string entityName, object id, LockMode lockMode)
        {
            _ExecuteCount++;
            return Session.Load(entityName, id, lockMode);
        }
        public T Load<T>(object id)
        {
            _ExecuteCount++;
            return Session.Load<T>(id);
        }
        public T Load<T>(object id, LockMode lockMode)
        {
            _ExecuteCount++;
            return Session.Load<T>(id, lockMode);
        }
        public void Lock(string entityName, object obj, LockMode lockMode)
        {
            Session.Lock(entityName, obj, lockMode);
        }
        public object Merge(object obj)
        {
            _ExecuteCount++;
            return Session.Merge(obj);
        }
        public object Merge(string entityName, object obj)
        {
            _ExecuteCount++;
            return Session.Merge(entityName, obj);
        }
        public T Merge<T>(T entity) where T : class
        {
            _ExecuteCount++;
            return Session.Merge<T>(entity);
        }
        public T Merge<T>(string entityName, T entity) where T : class
        {
            _ExecuteCount++;
            return Session.Merge<T>(entityName, entity);
        }
        public void Persist(object obj)
        {
            _ExecuteCount++;
            Session.Persist(obj);
        }
        public void Persist(string entityName, object obj)
        {
            _ExecuteCount++;
            Session.Persist(entityName, obj);
        }
        public IQueryOver<T, T> QueryOver<T>() where T : class
        {
            return Session.QueryOver<T>();
        }
        public IQueryOver<T, T> QueryOver<T>(System.Linq.Expressions.Expression<Func<T>> alias) where T : class
        {
            return Session.QueryOver<T>(alias);
        }
        public IQueryOver<T, T> QueryOver<T>(string entityName) where T : class
        {
            return Session.QueryOver<T>(entityName);
        }
        public IQueryOver<T, T> QueryOver<T>(string entityName, System.Linq.Expressions.Expression<Func<T>> alias) where T : class
        {
            return Session.QueryOver<T>(entityName, alias);
        }
        public void Replicate(string entityName, object obj, ReplicationMode replicationMode)
        {
            Session.Replicate(entityName, obj, replicationMode);
        }
        public object Save(string entityName, object obj)
        {
            _ExecuteCount++;
            return Session.Save(entityName, obj);
        }
        public void SaveOrUpdate(string entityName, object obj)
        {
            _ExecuteCount++;
            Session.SaveOrUpdate(entityName, obj);
        }
        public ISession SetBatchSize(int batchSize)
        {
            return Session.SetBatchSize(batchSize);
        }
        public void SetReadOnly(object entityOrProxy, bool readOnly)
        {
            Session.SetReadOnly(entityOrProxy, readOnly);
        }
        public NHibernate.Stat.ISessionStatistics Statistics
        {
            get { return Session.Statistics; }
        }
        public void Update(string entityName, object obj)
        {
            _ExecuteCount++;
            Session.Update(entityName, obj);
        }
        #endregion
    }
}
