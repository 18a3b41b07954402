/*
 * Builds HQL text by joining optional SELECT, FROM, WHERE and ORDER BY parts with single spaces
 * and skipping empty parts; conditions and sort keys pile up over repeated calls and are never
 * reset.
 */
using System;

namespace Braletro.Common.DataAccess
{
    public class HQL
    {
        private string Where = String.Empty;
        private string Order = String.Empty;
        public string Select;
        public string From;
        /// <summary>
        /// Example: Select "SELECT a", From "FROM Article a", WhereExpressionSet("a.Id &gt;
        /// 1","AND"), WhereExpressionSet("a.Top = 1","OR") and OrderExpressionSet("a.Id", false)
        /// give "SELECT a FROM Article a WHERE a.Id &gt; 1 OR a.Top = 1 ORDER BY a.Id DESC".
        /// </summary>
        public string GetHQL()
        {
            string HQLString = String.Empty;
            if (!String.IsNullOrEmpty(Select))
            {
                HQLString=HQLString + Select + " ";
            }
            if (!String.IsNullOrEmpty(From))
            {
                HQLString = HQLString + From + " " ;
            }
            if (!String.IsNullOrEmpty(Where))
            {
                HQLString = HQLString + Where + " ";
            }
            if (!String.IsNullOrEmpty(Order))
            {
                HQLString = HQLString + Order;
            }
            return HQLString;
        }
        public void WhereExpressionSet(string Expression, string ANDOR)
        {
            // The connector is ignored for the first condition, which opens the clause with WHERE;
            // expression text is appended as given.
            if (String.IsNullOrEmpty(Where))
            {
                Where = Where + "WHERE " + Expression;
            }
            else
            {
                Where = Where + " " + ANDOR + " " + Expression;
            }
        }
        public void OrderExpressionSet(string Expression, bool Asc)
        {
            if (String.IsNullOrEmpty(Order))
            {
                Order = Order + "ORDER BY " + Expression;
            }
            else
            {
                Order = Order + ", " + Expression;
            }
            // DESC attaches only to the sort key just added, so keys can mix directions.
            if (Asc==false)
            {
                Order = Order + " DESC";
            }
        }
    }
}
