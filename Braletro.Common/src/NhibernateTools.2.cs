/*
 * Helpers that work with mapped entities. Two static methods use reflection to turn an object list
 * into a DataSet or a Hashtable. The instance methods read NHibernate mapping metadata from the
 * configuration held by the DataAccess passed to the constructor. They find a class by comparing
 * RootClass.Name with the type's full name. When nothing matches they return an empty string, 0 or
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using NHibernate.Cfg;
using NHibernate.Mapping;

namespace Braletro.Common
{

    /// <summary>
    /// NHibernate工具集
    /// </summary>
    public class NhibernateTools
    {

        /// <summary>
        /// 将对象数组转换为DataSet对象
        /// </summary>
        /// <param name="DataList">对象数组</param>
        /// <param name="DataType">对象类型</param>
        /// <returns>DataSet</returns>
        public static DataSet ConvertDataSet(IList DataList, Type DataType)
        {
            // The result holds one table named after the type, with one column per public property
            // typed as that property. Null list items are skipped.
            DataSet DS = new DataSet();
            DataTable DT = DS.Tables.Add(DataType.Name);
            DataRow DR;

            PropertyInfo[] PIList = DataType.GetProperties();
            foreach (PropertyInfo PI in PIList)
            {
                DT.Columns.Add(PI.Name, PI.PropertyType);
            }

            foreach (Object Current in DataList)
            {
                if (Current != null)
                {
                    DR = DT.NewRow();
                    foreach (PropertyInfo PI in PIList)
                    {

                        DR[PI.Name] = PI.GetValue(Current, null);

                    }
                    DT.Rows.Add(DR);
                }
            }
            return DS;
        }

        /// <summary>
        /// 将对象数组转换为HashTable对象
        /// </summary>
        /// <param name="DataList">对象数组</param>
        /// <param name="DataType">对象类型</param>
        /// <param name="KeyName">作为哈希键的成员名称</param>
        /// <param name="ValueName">作为哈希值的成员名称</param>
        /// <returns>Hashtable</returns>
        public static Hashtable ConvertHashTable(IList DataList, Type DataType, string KeyName, string ValueName)
        {
            // i counts how many of the two names were matched. If KeyName equals ValueName, one
            // property matches twice, i reaches 2, and that property becomes both key and value.
            int i = 0;
            Hashtable HT = new Hashtable();
            PropertyInfo[] PIList = DataType.GetProperties();

            //确定Key,Value名称的成员是否存在
            PropertyInfo PKey = PIList[0];
            // Both start at the first property, so a type with no public properties throws
            // IndexOutOfRangeException here.
            PropertyInfo PValue = PIList[0];
            foreach (PropertyInfo PI in PIList)
            {
                if (PI.Name == KeyName)
                {
                    PKey = PI;
                    i++;
                }
                if (PI.Name == ValueName)
                {
                    PValue = PI;
                    i++;
                }
            }
            // If either name is not found, the Hashtable is returned empty. Hashtable.Add throws
            // on a duplicate or null key.
            if (i == 2)
            {
                foreach (object o in DataList)
                {
                    HT.Add(PKey.GetValue(o, null), PValue.GetValue(o, null));
                }
            }
            return HT;
        }

        /// <summary>
        /// This field backs MyDataAccess and is also public itself.
        /// </summary>
        public DataAccess.DataAccess _DataAccess;

        public NhibernateTools(DataAccess.DataAccess InputDataAccess)
        {
            MyDataAccess = InputDataAccess;
        }

        public DataAccess.DataAccess MyDataAccess
        {
            get
            {
                return _DataAccess;
            }
            set
            {
                _DataAccess = value;
            }
        }

        /// <summary>
        /// 取得数据库表(视图)的名称
        /// </summary>
        /// <param name="ClassType">Class的Type类型</param>
        /// <returns>string，表(视图)的名称</returns>
        public string GetTableName(Type ClassType)
        {
            // Every mapping is scanned without stopping early, so the last match wins; the result
            // is an empty string if none matches.
            string ClassName = ClassType.FullName;
            string TableName = string.Empty;
            foreach (RootClass RC in this.MyDataAccess.nConfig.ClassMappings)
            {
                if (RC.Name == ClassName)
                {
                    TableName = RC.Table.Name;
                }
            }
            return TableName;
        }

        /// <summary>
        /// 取得主键所对应的数据库列名
        /// </summary>
        /// <param name="ClassType">Class的Type类型</param>
        /// <returns>string，主键所对应的数据库列名</returns>
        public string GetPKColumnName(Type ClassType)
        {
            string ClassName = ClassType.FullName;
            string PKColumnName = string.Empty;

            foreach (RootClass RC in this.MyDataAccess.nConfig.ClassMappings)
            {
                if (RC.Name == ClassName)
                {
                    // For an identifier mapped to several columns, only the last column's name is
                    // kept.
                    foreach (Column c in RC.IdentifierProperty.ColumnCollection)
                    {
                        PKColumnName = c.Name;
                    }
                }
            }
            return PKColumnName;
        }

        /// <summary>
        /// 取得数据库表(视图)的列的数量
        /// </summary>
        /// <param name="ClassType">Class的Type类型</param>
        /// <returns>int，数据库表(视图)的列的数量</returns>
        public int GetColumnNameCount(Type ClassType)
        {
            int ColumnNameCount = 0;
            string ClassName = ClassType.FullName;
            foreach (RootClass RC in this.MyDataAccess.nConfig.ClassMappings)
            {
                if (RC.Name == ClassName)
                {
                    // This counts the entries of PropertyCollection; the identifier is read
                    // separately through IdentifierProperty.
                    ColumnNameCount = RC.PropertyCollection.Count;
                }
            }
            return ColumnNameCount;
        }

        /// <summary>
        /// 取得数据库表(视图)的列名集(词条存在的顺序为mapping文件中的顺序)
        /// </summary>
        /// <param name="ClassType">Class的Type类型</param>
        /// <returns>string[]，数据库表(视图)的列名集(词条存在的顺序为mapping文件中的顺序)</returns>
        public string[] GetColumnNameList(Type ClassType)
        {
            string ClassName = ClassType.FullName;
            // The result stays null when the type has no mapping.
            string[] ColumnNameList = null;

            foreach (RootClass RC in this.MyDataAccess.nConfig.ClassMappings)
            {
                if (RC.Name == ClassName)
                {
                    int i = 0;
                    ColumnNameList = new string[RC.PropertyCollection.Count];
                    foreach (Property p in RC.PropertyCollection)
                    {
                        foreach (Column c in p.ColumnCollection)
                        {
                            // Each property takes one slot, so for a multi-column property only
                            // its last column name remains.
                            ColumnNameList[i] = c.Name;
                        }
                        i++;
                    }
                }
            }
            return ColumnNameList;
        }

        /// <summary>
        /// 取得数据库表(视图)的列属性集
        /// </summary>
        /// <param name="ClassType">Class的Type类型</param>
        /// <returns>Property[]，数据库表(视图)的列属性集</returns>
        public Property[] GetPropertyCollection(Type ClassType)
        {
            string ClassName = ClassType.FullName;
            // The result stays null when the type has no mapping; otherwise properties appear in
            // collection order.
            Property[] PropertyCollection = null;

            foreach (RootClass RC in this.MyDataAccess.nConfig.ClassMappings)
            {
                if (RC.Name == ClassName)
                {
                    int i = 0;
                    PropertyCollection = new Property[RC.PropertyCollection.Count];
                    foreach (Property p in RC.PropertyCollection)
                    {
                        PropertyCollection[i] = p;
                        i++;
                    }
                }
            }
            return PropertyCollection;
        }

        /// <summary>
        /// 取得对象属性所对应的数据库列名
        /// </summary>
        /// <param name="ClassType">Class的Type类型</param>
        /// <param name="PropertyName">属性的名称</param>
        /// <returns>string，对象属性所对应的数据库列名</returns>
        public string GetColumnName(Type ClassType, string PropertyName)
        {
            string ClassName = ClassType.FullName;
            string ColumnName = string.Empty;

            foreach (RootClass RC in this.MyDataAccess.nConfig.ClassMappings)
            {
                if (RC.Name == ClassName)
                {
                    // The identifier is checked first and the ordinary properties after it; any
                    // later match overwrites ColumnName. An unknown name yields an empty string.
                    if (RC.IdentifierProperty.Name == PropertyName)
                    {
                        foreach (Column c in RC.IdentifierProperty.ColumnCollection)
                        {
                            ColumnName = c.Name;
                        }
                    }

                    foreach (Property p in RC.PropertyCollection)
                    {
                        if (p.Name == PropertyName)
                        {
                            foreach (Column c in p.ColumnCollection)
                            {
                                ColumnName = c.Name;
                            }
                        }
                    }
                }
            }
            return ColumnName;
        }
    }
}
