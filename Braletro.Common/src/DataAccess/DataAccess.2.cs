/*
 * Sets up NHibernate for a web application and shares the costly parts through
 * HttpContext.Application. The first construction builds a Configuration, fills in the connection
 * path, adds each mapping file and caches the result. Later constructions reuse the cached
 * configuration and session factory. The session comes from HttpContext.Items when something has
 * already placed one there; otherwise a new DataSession is made from the factory. Every member
 * reads HttpContext.Current, so this class works only inside a request.
 */
using System;
using NHibernate;
using NHibernate.Expression;
using NHibernate.Cfg;
using System.Web;

namespace Braletro.Common.DataAccess
{
    public class DataAccess
    {
        private Configuration _nConfig;
        
        ISessionFactory _nSessionFactory;
        


        public DataSession DataSession;

        /// <summary>
        /// Static lookup of the cached configuration. It returns null until some DataAccess has
        /// been constructed in this application.
        /// </summary>
        public static Configuration Config
        {
            get
            {
                if (System.Web.HttpContext.Current.Application["Braletro_nConfig"] != null)
                {
                    return (Configuration)System.Web.HttpContext.Current.Application["Braletro_nConfig"];
                }
                else
                {
                    return null;
                }
            }
        }

        public Configuration nConfig
        {
            get { return _nConfig; }
        }
        public ISessionFactory SessionFactory
        {
            get
            {
                return _nSessionFactory;
            }
        }
        public DataAccess()
        {

            // The configuration is settled first because the session factory below is built from
            // it.
            if (System.Web.HttpContext.Current.Application["Braletro_nConfig"] != null)
            {
                _nConfig = System.Web.HttpContext.Current.Application["Braletro_nConfig"] as Configuration;
            }
            else
            {
                _nConfig = new Configuration();


                //替数据库路径
                string ConnectionString = null;
                if(_nConfig.Properties["hibernate.connection.connection_string"]!=null)
                {
                    ConnectionString = _nConfig.Properties["hibernate.connection.connection_string"].ToString();
                    // "$path" in the connection string is replaced by the site's physical root.
                    // For example, "Data Source=$path\\db.mdb" becomes "Data Source=" followed by
                    // the mapped root path and "\\db.mdb".
                    ConnectionString = ConnectionString.Replace("$path", HttpContext.Current.Server.MapPath("~"));
                    _nConfig.SetProperty("hibernate.connection.connection_string", ConnectionString);
                }



                #region 添加映射文件
                // GetFiles lists the Common\MappingFiles folder under the site root and throws if
                // that folder does not exist.
                string[] MappingFiles = System.IO.Directory.GetFiles(HttpContext.Current.Server.MapPath("~") + "\\Common\\MappingFiles");
                for (int i = 0; i < MappingFiles.Length; i++)
                {
                    // ".hbm.xml" is 8 characters, so this tests the suffix. For "User.hbm.xml"
                    // (length 12), LastIndexOf gives 4, which equals 12 - 8.
                    if (MappingFiles[i].LastIndexOf(".hbm.xml") == (MappingFiles[i].Length - 8))
                    {
                        _nConfig.AddXmlFile(MappingFiles[i]);
                    }
                }
                #endregion

                // The configuration is cached only after every mapping has been added, so later
                // requests get the complete set.
                System.Web.HttpContext.Current.Application["Braletro_nConfig"] = _nConfig;
            }

            if (System.Web.HttpContext.Current.Application["Braletro_nSessionFactory"] != null)
            {
                _nSessionFactory = System.Web.HttpContext.Current.Application["Braletro_nSessionFactory"] as ISessionFactory;
            }
            else
            {
                // Building the factory is the costly step, so it is done once and then kept in
                // Application.
                _nSessionFactory = _nConfig.BuildSessionFactory();
                System.Web.HttpContext.Current.Application["Braletro_nSessionFactory"] = _nSessionFactory;
            }

            if (System.Web.HttpContext.Current.Items["Braletro_DataSession"] != null)
            {
                DataSession = (DataSession)System.Web.HttpContext.Current.Items["Braletro_DataSession"];
            }
            else
            {
                DataSession = new DataSession(_nSessionFactory);
            }
        }

        #region DataAccess析构

        /// <summary>
        /// Dispose() passes false, so a finalized instance releases nothing.
        /// </summary>
        ~DataAccess()
        {
            this.Dispose();
        }

        /// <summary>
        /// 释放对象资源
        /// </summary>
        public void Dispose()
        {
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
                // Only a true argument disposes the session and drops the factory and
                // configuration references; with false the method does nothing.
                if (Disposing)
                {
                    this.DataSession.Dispose(Disposing);

                    _nSessionFactory = null;
                    _nConfig = null;
                    System.GC.Collect();
                    System.GC.SuppressFinalize(this);

                }
            } catch
            {

            }

        }
        #endregion

    }
}
