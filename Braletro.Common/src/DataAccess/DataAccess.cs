/*
 * Supplies an NHibernate configuration, session factory and DataSession within a web request. The
 * configuration and factory are built once and kept in application state, so later instances in
 * any request reuse them. A DataSession already held in the request's items is reused. The
 * constructor reads HttpContext.Current throughout, so it works only while a request is being
 * served, and the static Config stays null until a first instance exists.
 */
using System;
using System.Web;
using System.Web.Caching;
using NHibernate;
using NHibernate.Context;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Connection;
using NHibernate.Mapping;
using NHibernate.SqlCommand;
using System.IO;
using Braletro.Common;

namespace Braletro.Common.DataAccess
{
	/// <summary>
	/// 数据访问基类
	/// </summary>
	public class DataAccess
    {

        #region 数据库配置与校验ISession
        private Configuration _nConfig = null;//数据库配置.
        private ISessionFactory _nSessionFactory = null;//确实创建的数据配置.
        private static readonly object _nSessionFactoryLock = new object();
        /// <summary>
        /// A public field set by the constructor and disposed by Dispose(true).
        /// </summary>
        public DataSession DataSession;//数据库操作类.


        /// <summary>
        /// 全局数据库配置
        /// </summary>
        public static Configuration Config
        {
            get
            {
                if (HttpContext.Current.Application["Braletro_nConfig"] != null)
                {
                    return (Configuration)HttpContext.Current.Application["Braletro_nConfig"];
                }
                else
                {
                    return null;
                }
            }
        }

        public Configuration nConfig
        {
            get
            {
                return _nConfig;
            }
        }

        public ISessionFactory SessionFactory
        {
            get
            {
                return _nSessionFactory;
            }
        }


        /// <summary>
        /// 构造函数.
        /// 通过全部配置信息创建入口
        /// 针对想和其他ISession共享Session的情况.
        /// </summary>
        public DataAccess()
        {
            string Connectionstring;
            string[] MapXMLfileList;

            #region 创建数据库配置
            // The first construction builds the configuration from the NHibernate settings and the
            // mapping files and stores it under Braletro_nConfig. Later constructions reuse it
            // unchanged.
            if (HttpContext.Current.Application["Braletro_nConfig"] != null)
            {
                //使用原始配置
                _nConfig = HttpContext.Current.Application["Braletro_nConfig"] as Configuration;
            }
            else
            {
                //创建新的ISession
                _nConfig = new Configuration();
                //替换配置文件动态路径
                if (_nConfig.Properties.ContainsKey("connection.connection_string"))
                {
                    Connectionstring = _nConfig.Properties["connection.connection_string"];
                    // $path becomes the site's physical root, so $path\data turns into the root
                    // folder followed by \data.
                    Connectionstring = Connectionstring.Replace("$path", HttpContext.Current.Server.MapPath("~"));
                    _nConfig.SetProperty("connection.connection_string", Connectionstring);
                }

                #region 创建OR文件
                MapXMLfileList = Directory.GetFiles(HttpContext.Current.Server.MapPath("~") + "\\Common\\MappingFiles");
                for (int i = 0; i < MapXMLfileList.Length; i++)
                {
                    // .hbm.xml is eight characters long, so this keeps only file names ending with
                    // it, compared case-sensitively.
                    if (MapXMLfileList[i].LastIndexOf(".hbm.xml") == MapXMLfileList[i].Length - 8)
                    {
                        _nConfig.AddXmlFile(MapXMLfileList[i]);
                    }
                }
                #endregion

                HttpContext.Current.Application["Braletro_nConfig"] = _nConfig;
            }
            #endregion

            #region 创建ISessionFactory
            if (HttpContext.Current.Application["Braletro_nSessionFactory"] != null)
            {
                _nSessionFactory = HttpContext.Current.Application["Braletro_nSessionFactory"] as ISessionFactory;
            }
            else
            {
                // The factory is built from the stored configuration, so mapping files added later
                // take effect only after application state is cleared.
                lock (_nSessionFactoryLock)
                {
                    _nSessionFactory = HttpContext.Current.Application["Braletro_nSessionFactory"] as ISessionFactory;
                    if (_nSessionFactory == null)
                    {
                        _nSessionFactory = _nConfig.BuildSessionFactory();
                        HttpContext.Current.Application["Braletro_nSessionFactory"] = _nSessionFactory;
                    }
                }
            }
            #endregion

            // A DataSession already in the request items is shared by every DataAccess in that
            // request; otherwise a new one is made from the shared factory.
            if (HttpContext.Current.Items["Braletro_DataSession"] != null)
            {
                this.DataSession = (DataSession)HttpContext.Current.Items["Braletro_DataSession"];
            }
            else
            {
                this.DataSession = new DataSession(_nSessionFactory);
            }

        }

        /// <summary>
        /// destruct
        /// </summary>
        ~DataAccess()
        {
            this.Dispose();
        }
        /// <summary>
        /// dispose the object
        /// </summary>
        public void Dispose()
        {
            // Dispose() passes false and the finalizer calls Dispose(), so neither releases
            // anything; only an explicit Dispose(true) does.
            this.Dispose(false);
        }
        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="Disposing">if this parameter is true, release the managered resource.</param>
        public void Dispose(bool Disposing)
        {
            try
            {
                // This clears only this instance's references; the configuration and factory in
                // application state stay for other instances. Any exception is swallowed.
                if (Disposing)
                {
                    this.DataSession.Dispose(Disposing);
                    _nSessionFactory = null;
                    _nConfig = null;
                    GC.Collect();
                    GC.SuppressFinalize(this);
                }
            }
            catch
            {
                //ignore exception
            }
        }
        #endregion



    }
}
