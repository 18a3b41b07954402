/*
 * Wraps an NHibernate ISession behind a counted Open/Close pair and forwards the ISession members
 * to it. Open raises a nesting count and creates or reconnects the underlying session only when it
 * is missing, closed or disconnected. Close lowers the count and disconnects and closes the
 * session once the count reaches zero, or at once when asked to. Most forwarded calls go through
 * the private Session property, which throws unless the session is connected, so callers must call
 * Open before any query and balance it with Close. Counters record opens, data operations, closes,
 * connects and disconnects so they can be inspected.
 */
using System;
using System.Data;
using NHibernate;
using NHibernate.Expression;
using NHibernate.Cfg;
using System.Web;

namespace Braletro.Common.DataAccess
{
    public class DataSession : ISession
    {
        /// <summary>
        /// Factory given to the constructor; only Open uses it, to create a new session when none
        /// is usable.
        /// </summary>
        ISessionFactory _SessionFactory;
        /// <summary>
        /// Underlying session; null until the first Open and again after Dispose.
        /// </summary>
        ISession _Session;

        /// <summary>
        /// Number of Open calls not yet matched by Close; the session is only torn down when this
        /// drops to zero.
        /// </summary>
        int _OpenCount;
        /// <summary>
        /// Counts forwarded data operations such as Find, Load, Get, Save, Update, Delete and
        /// Enumerable; queries built with CreateQuery or CreateCriteria and run later are not
        /// counted.
        /// </summary>
        int _ExecuteCount;
        int _CloseCount;
        /// <summary>
        /// Counts the times Open created or reconnected the session; _DataDisconnectCount counts
        /// the matching disconnects done by Close.
        /// </summary>
        int _DataConnectedCount;
        int _DataDisconnectCount;

        #region "Session"
        /// <summary>
        /// Guard for the forwarded members: it returns the session only while it is connected, so a
        /// query or save before Open, or after the final Close, throws instead of reaching a null
        /// or disconnected session.
        /// </summary>
        private ISession Session
        {
            get
            {
                if (_Session != null && _Session.IsConnected)
                {
                    return _Session;
                }
                else
                {
                    throw (new System.Exception("还没有进行Open操作，不允许使用Session对象！"));
                }


            }
        }
        #endregion

        public int OpenCount
        {
            get
            {
                return _OpenCount;
            }

        }

        public int ExecuteCount
        {
            get
            {
                return _ExecuteCount;
            }
        }
        public int CloseCount
        {
            get
            {
                return _CloseCount;
            }
        }

        public int DataConnectedCount
        {
            get
            {
                return _DataConnectedCount;
            }
        }

        public int DataDisconnectCount
        {
            get
            {
                return _DataDisconnectCount;
            }
        }

        /// <summary>
        /// Stores the factory only; no session is opened until Open is called.
        /// </summary>
        public DataSession(ISessionFactory SessionFactory)
        {
            _SessionFactory = SessionFactory;
        }

        /// <summary>
        /// Example: Open, Open, Close, Close opens the session on the first call and only raises
        /// the count to 2 on the second; the first Close drops the count to 1, and the second
        /// disconnects and closes the session.
        /// </summary>
        public void Open()
        {

            _OpenCount += 1;
            // Only the outermost Open creates a session; nested calls reuse the one already in
            // place.
            if (_OpenCount == 1)
            {
                // A missing or closed session is replaced with a fresh one from the factory.
                if (_Session == null || !_Session.IsOpen)
                {
                    _Session = _SessionFactory.OpenSession();
                    _DataConnectedCount += 1;
                }
                else if (_Session.IsOpen && !_Session.IsConnected)
                {
                    // A session that is still open but disconnected is reconnected instead of
                    // being opened again.
                    _Session.Reconnect();
                    _DataConnectedCount += 1;
                }
            }
            else if (_Session.IsOpen && !_Session.IsConnected)
            {
                // A nested Open can still find the session disconnected, for example after a
                // caller used the public Disconnect, so it reconnects here as well.
                _Session.Reconnect();
                _DataConnectedCount += 1;
            }
        }

        /// <summary>
        /// Ends one level of nesting; the session is only released when this is the last
        /// outstanding Open.
        /// </summary>
        public void Close()
        {
            Close(false);
        }

        public void Close(bool CloseSession)
        {
            // The count never goes below zero, so a Close with no matching Open leaves it at zero.
            if (_OpenCount > 0)
            {
                _OpenCount -= 1;
            }


            // With CloseSession true, the nesting is discarded and the session is released
            // regardless of outstanding Opens.
            if ((CloseSession || this.OpenCount == 0))
            {
                _OpenCount = 0;
                if (_Session != null)
                {
                    // Disconnect and Close run only for a connected session; a session that is
                    // open but disconnected is left open here.
                    if (_Session.IsConnected)
                    {
                        _Session.Disconnect();
                        _DataDisconnectCount += 1;

                        _Session.Close();
                        _CloseCount += 1;

                    }
                }
            }

        }

        #region DataConnection析构
        /// <summary>
        /// Releases the session completely by forcing Close(true), then disposing the session and
        /// dropping the reference.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        public void Dispose(bool Disposing)
        {
            // Any exception here is caught and discarded, so Dispose returns normally even when
            // there is no session to dispose.
            try
            {
                if (Disposing)
                {
                    this.Close(true);

                    _Session.Dispose();
                    _Session = null;
                    System.GC.Collect();
                    System.GC.SuppressFinalize(this);


                }
            } catch
            {

            }
        }
        #endregion


        #region ISession Members

        public ITransaction BeginTransaction(IsolationLevel isolationLevel)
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
        /// Explicit interface implementation: ISession.Close closes the underlying session directly
        /// and bypasses the open counter and the statistics, unlike the public Close overloads.
        /// </summary>
        System.Data.IDbConnection ISession.Close()
        {
            return Session.Close();
        }

        public IDbConnection Connection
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
            return Session.CreateFilter(collection, queryString);
        }

        public IQuery CreateQuery(string queryString)
        {
            return Session.CreateQuery(queryString);
        }

        public IQuery CreateSQLQuery(string sql, string[] returnAliases, Type[] returnClasses)
        {
            return Session.CreateSQLQuery(sql, returnAliases, returnClasses);
        }

        public IQuery CreateSQLQuery(string sql, string returnAlias, Type returnClass)
        {
            return Session.CreateSQLQuery(sql, returnAlias, returnClass);
        }

        /// <summary>
        /// Like the other data operations, this raises the execute counter before touching the
        /// guarded Session, so the count includes calls that then throw.
        /// </summary>
        public int Delete(string query, object[] values, NHibernate.Type.IType[] types)
        {
            this._ExecuteCount += 1;
            return Session.Delete(query, values, types);
        }

        public int Delete(string query, object value, NHibernate.Type.IType type)
        {
            this._ExecuteCount += 1;
            return Session.Delete(query, value, type);
        }

        public int Delete(string query)
        {
            this._ExecuteCount += 1;
            return Session.Delete(query);
        }

        public void Delete(object obj)
        {
            this._ExecuteCount += 1;
            Session.Delete(obj);
        }

        /// <summary>
        /// Goes through the Session guard, so it works only while connected; a later Open
        /// reconnects the same session.
        /// </summary>
        public IDbConnection Disconnect()
        {
            return Session.Disconnect();
        }

        public System.Collections.IEnumerable Enumerable(string query, object[] values, NHibernate.Type.IType[] types)
        {
            this._ExecuteCount += 1;
            return Session.Enumerable(query, values, types);
        }

        public System.Collections.IEnumerable Enumerable(string query, object value, NHibernate.Type.IType type)
        {
            this._ExecuteCount += 1;
            return Session.Enumerable(query, value, type);
        }

        public System.Collections.IEnumerable Enumerable(string query)
        {
            this._ExecuteCount += 1;
            return Session.Enumerable(query);
        }

        public void Evict(object obj)
        {
            Session.Evict(obj);
        }

        public System.Collections.ICollection Filter(object collection, string filter, object[] values, NHibernate.Type.IType[] types)
        {
            return Session.Filter(collection, filter, values, types);
        }

        public System.Collections.ICollection Filter(object collection, string filter, object value, NHibernate.Type.IType type)
        {
            return Session.Filter(collection, filter, value, type);
        }

        public System.Collections.ICollection Filter(object collection, string filter)
        {
            return Session.Filter(collection, filter);
        }

        public System.Collections.IList Find(string query, object[] values, NHibernate.Type.IType[] types)
        {
            this._ExecuteCount += 1;
            return Session.Find(query, values, types);
        }

        public System.Collections.IList Find(string query, object value, NHibernate.Type.IType type)
        {
            this._ExecuteCount += 1;
            return Session.Find(query, value, type);
        }

        public System.Collections.IList Find(string query)
        {
            this._ExecuteCount += 1;
            return Session.Find(query);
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
            this._ExecuteCount += 1;
            return Session.Get(clazz, id, lockMode);
        }

        public object Get(Type clazz, object id)
        {
            this._ExecuteCount += 1;
            return Session.Get(clazz, id);
        }

        public LockMode GetCurrentLockMode(object obj)
        {
            return Session.GetCurrentLockMode(obj);
        }

        public object GetIdentifier(object obj)
        {
            this._ExecuteCount += 1;
            return Session.GetIdentifier(obj);
        }

        public IQuery GetNamedQuery(string queryName)
        {
            return Session.GetNamedQuery(queryName);
        }

        /// <summary>
        /// Reads the field instead of the guarded property, so it reports false rather than
        /// throwing before Open.
        /// </summary>
        public bool IsConnected
        {
            get { return _Session != null && _Session.IsConnected; }
        }

        public bool IsDirty()
        {
            return Session.IsDirty();
        }

        /// <summary>
        /// Also reads the field directly, so it reports false instead of throwing when no session
        /// exists.
        /// </summary>
        public bool IsOpen
        {
            get { return _Session != null && _Session.IsOpen; }
        }

        public void Load(object obj, object id)
        {
            this._ExecuteCount += 1;
            Session.Load(obj, id);
        }

        public object Load(Type theType, object id)
        {
            this._ExecuteCount += 1;
            return Session.Load(theType, id);
        }

        public object Load(Type theType, object id, LockMode lockMode)
        {
            this._ExecuteCount += 1;
            return Session.Load(theType, id, lockMode);
        }

        public void Lock(object obj, LockMode lockMode)
        {
            Session.Lock(obj, lockMode);
        }

        /// <summary>
        /// Uses the field directly because the guarded Session property throws whenever the session
        /// is disconnected, which is the case reconnecting is for.
        /// </summary>
        public void Reconnect(IDbConnection connection)
        {
            _Session.Reconnect(connection);
        }

        public void Reconnect()
        {
            _Session.Reconnect();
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
            this._ExecuteCount += 1;
            Session.Save(obj, id);
        }

        public object Save(object obj)
        {
            this._ExecuteCount += 1;
            return Session.Save(obj);
        }

        public void SaveOrUpdate(object obj)
        {
            this._ExecuteCount += 1;
            Session.SaveOrUpdate(obj);
        }

        public object SaveOrUpdateCopy(object obj, object id)
        {
            this._ExecuteCount += 1;
            return Session.SaveOrUpdateCopy(obj, id);
        }

        public object SaveOrUpdateCopy(object obj)
        {
            this._ExecuteCount += 1;
            return Session.SaveOrUpdateCopy(obj);
        }

        /// <summary>
        /// Returns the session's own factory through the guard, so unlike the stored
        /// _SessionFactory it is only available while connected.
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
            this._ExecuteCount += 1;
            Session.Update(obj, id);
        }

        public void Update(object obj)
        {
            this._ExecuteCount += 1;
            Session.Update(obj);
        }

        #endregion
    }
}
