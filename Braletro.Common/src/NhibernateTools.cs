/*
 * Converts lists of mapped entities into ADO.NET tables or key-value maps by reflection, and reads
 * table, key column and column names out of the NHibernate mapping held by a DataAccess instance.
 * The two static converters need no instance, while the mapping lookups use the DataAccess given
 * to the constructor and scan its nConfig. Every lookup walks all class mappings, compares each
 * mapping's name with the type's full name and keeps the last match. An unmapped type therefore
 * yields an empty string, zero or null rather than an exception.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using NHibernate;
using NHibernate.Cfg;
using System.Data;
using System.Data.SqlClient;
using System.Web;

using NHibernate.Mapping;

using Braletro.Common.DataAccess;

namespace Braletro.Common
{
    #region class: NhibernateTools
    public class NhibernateTools
    {
        /// <summary>
        /// Dataset
        /// </summary>
        public static DataSet ConvertDataSet(IList DataList, Type DataType)
        {
            // The table is named after the type's short name and gets one column per public
            // property, typed as that property. A list of a type with ID and Title properties
            // gives a two-column table with one row per item.
            DataSet MyDataSet=new DataSet();
            DataTable myDataTable=MyDataSet.Tables.Add(DataType.Name);

            PropertyInfo[] Properties= DataType.GetProperties();
            foreach(PropertyInfo Property in Properties)
            {
                myDataTable.Columns.Add(Property.Name, Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType);
            }
            foreach(object Item in DataList )
            {
                // Null entries are skipped, so the row count can be lower than DataList.Count.
                // Values are read through the properties of DataType, so every item must be of
                // that type or derive from it.
                if (Item!=null)
                {
                    DataRow NewRow=myDataTable.NewRow();
                    foreach(PropertyInfo Property in Properties)
                    {
                        NewRow[Property.Name]= Property.GetValue(Item, null) ?? DBNull.Value;
                    }
                    myDataTable.Rows.Add(NewRow);
                }
            }

            return MyDataSet;
        }

        public static Hashtable ConvertHashTable(IList DataList, Type DataType,string KeyName,string ValueName)
        {
            // i counts how many of the two requested names were found, and the map is filled only
            // when it reaches 2.
            int i=0;
            Hashtable MyHashTable=new Hashtable();
            PropertyInfo[] Properties= DataType.GetProperties();
            // Both start at the first property, which fails with IndexOutOfRangeException for a
            // type that has no public properties.
            PropertyInfo Key=Properties[0];
            PropertyInfo Value=Properties[0];
            foreach( PropertyInfo Item in Properties)
            {
                if (Item.Name==KeyName)
                {
                    Key=Item;
                    i++;
                }
                // The two checks are independent, so passing the same name as KeyName and
                // ValueName counts one property twice, reaches 2, and maps each key to itself.
                if (Item.Name==ValueName)
                {
                    Value=Item;
                    i++;
                }

            }
            if (i==2)
            {
                foreach(object Item in DataList )
                {
                    // Hashtable.Add throws on a duplicate or null key, so the key property must be
                    // unique and non-null across the list. A null item also makes GetValue throw.
                    MyHashTable.Add(Key.GetValue(Item,null),Value.GetValue(Item,null));
                }
            }
            return MyHashTable;
        }
        #region External field
        public DataAccess.DataAccess _DataAccess;
        #endregion
        #region constructor
        /// <summary>
        /// Every mapping method below reads MyDataAccess.nConfig, so the instance given here must
        /// already hold its configuration.
        /// </summary>
        public NhibernateTools(DataAccess.DataAccess InputDataAccess)
        {
            MyDataAccess=InputDataAccess;
        }
        #endregion
        #region public property

        public DataAccess.DataAccess MyDataAccess
        {
            get{return _DataAccess;}			
            set{_DataAccess=value;}
        }
        #endregion
        #region Mapingtools


        public string GetTableName(Type ClassType)
        {
            string ClassTypeName=ClassType.FullName;
            string TableName=string.Empty;

            foreach(RootClass Item in MyDataAccess.nConfig.ClassMappings)
            {
                if (Item.EntityName==ClassTypeName)
                {
                    TableName=Item.Table.Name;
                }
            }
            return TableName;
        }


        public string GetPKColumnName(Type ClassType)
        {
            string ClassTypeName=ClassType.FullName;
            string ColumnName=string.Empty;

            foreach(RootClass Item in MyDataAccess.nConfig.ClassMappings)
            {
                if (Item.EntityName==ClassTypeName)
                {
                    // Each column overwrites the one before it, so a composite key reports only
                    // its final column.
                    foreach (Column PKColumn in Item.IdentifierProperty.ColumnIterator)
                    {
                        ColumnName=PKColumn.Name;
                    }

                }
            }
            return ColumnName;
        }


        /// <summary>
        /// Counts the mapping's PropertyIterator entries, the same count that GetColumnNameList and
        /// GetPropertyCollection use to size their arrays.
        /// </summary>
        public int GetColumnNameCount(Type ClassType)
        {
            int FieldCount=0;
            string ClassTypeName=ClassType.FullName;
            foreach(RootClass Item in MyDataAccess.nConfig.ClassMappings)
            {
                if (Item.EntityName==ClassTypeName)
                {
                    FieldCount=Item.PropertyIterator.Count();
                }
            }
            return FieldCount;
        }

        public string[] GetColumnNameList(Type ClassType)
        {
            string ClassTypeName=ClassType.FullName;
            string[] Columns=null;
            foreach(RootClass Item in MyDataAccess.nConfig.ClassMappings)
            {
                if (Item.EntityName==ClassTypeName)
                {
                    int i=0;
                    // There is one slot per mapped property, in mapping order. A property spanning
                    // several columns keeps only its last column name, and one with no column
                    // leaves its slot null. An unmapped type leaves the result null.
                    Columns=new string[Item.PropertyIterator.Count()];
                    foreach (NHibernate.Mapping.Property MappedProperty in Item.PropertyIterator)
                    {
                        foreach(NHibernate.Mapping.Column Col in MappedProperty.ColumnIterator)
                        {
                            Columns[i]=Col.Name;
                        }
                        i+=1;
                    }

                }
            }
            return Columns;
        }

        /// <summary>
        /// Returns the mapping's own Property objects in order, or null when the type is unmapped.
        /// </summary>
        public NHibernate.Mapping.Property[] GetPropertyCollection(Type ClassType)
        {
            string ClassTypeName=ClassType.FullName;
            NHibernate.Mapping.Property[] MappedProperties=null;
            foreach(RootClass Item in MyDataAccess.nConfig.ClassMappings)
            {
                if (Item.EntityName==ClassTypeName)
                {
                    int i=0;
                    MappedProperties=new NHibernate.Mapping.Property[Item.PropertyIterator.Count()];
                    foreach (NHibernate.Mapping.Property MappedProperty in Item.PropertyIterator)
                    {
                        MappedProperties[i]=MappedProperty;
                        i+=1;
                    }

                }
            }
            return MappedProperties;
        }

        public string GetColumnName(Type ClassType,string PropertyName)
        {
            string ClassTypeName=ClassType.FullName;
            string ColumnName=string.Empty;
            foreach(RootClass Item in MyDataAccess.nConfig.ClassMappings)
            {
                if (Item.EntityName==ClassTypeName)
                {
                    // The identifier is checked first and ordinary properties after it, so a
                    // property sharing the identifier's name wins. A name matching neither returns
                    // an empty string.
                    if (Item.IdentifierProperty.Name==PropertyName)
                    {
                        foreach (Column PKColumn in Item.IdentifierProperty.ColumnIterator)
                        {
                            ColumnName=PKColumn.Name;
                        }
                    }

                    foreach (NHibernate.Mapping.Property MappedProperty in Item.PropertyIterator)
                    {

                        if (MappedProperty.Name==PropertyName)
                        {
                            foreach(Column Col in MappedProperty.ColumnIterator)
                            {
                                ColumnName=Col.Name;
                            }
                        }
                    }
                }
            }
            return ColumnName;
        }
        #endregion
    }
    #endregion
}
