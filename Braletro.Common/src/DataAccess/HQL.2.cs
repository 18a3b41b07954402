/*
 * Builds an HQL string from the public Select and From texts plus WHERE and ORDER BY clauses added
 * one call at a time. GetHQL joins the non-empty parts with spaces.
 */
using NHibernate;
using NHibernate.Expression;
using NHibernate.Cfg;

namespace Braletro.Common.DataAccess
{
    public class HQL
    {
        public string Select;
        public string From;
        string Where = string.Empty;
        string Order = string.Empty;

        /// <summary>
        /// Example: Select "select u", From "from User u" and one where expression give "select u
        /// from User u WHERE u.ID &gt; 1 ", with a trailing space.
        /// </summary>
        public string GetHQL()
        {
            string _HQL = string.Empty;
            if (!string.IsNullOrEmpty(Select))
                _HQL += Select + " ";
            if (!string.IsNullOrEmpty(From))
                _HQL += From + " ";
            if (!string.IsNullOrEmpty(Where))
                _HQL += Where + " ";
            if (!string.IsNullOrEmpty(Order))
                _HQL += Order;

            return _HQL;
        }

        /// <summary>
        /// On the first call ANDOR is ignored and "WHERE" is written instead; later calls join each
        /// new expression with ANDOR.
        /// </summary>
        public void WhereExpressionSet(string Expression, string ANDOR)
        {
            if (string.IsNullOrEmpty(Where))
            {
                Where += "WHERE " + Expression;
            }
            else
            {
                Where += " " + ANDOR + " " + Expression;
            }

        }

        /// <summary>
        /// DESC applies per expression. ("AddTime", false) then ("ID", true) gives "ORDER BY
        /// AddTime DESC, ID".
        /// </summary>
        public void OrderExpressionSet(string Expression, bool Asc)
        {
            if (string.IsNullOrEmpty(Order))
            {
                Order += "ORDER BY " + Expression;
            }
            else
            {
                Order += ", " + Expression;
            }
            if (!Asc)
            {
                Order += " DESC";
            }
        }
    }
}
