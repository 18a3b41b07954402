/*
 * Typed list of redirect rules. The handler tries the rules in list order, which is their
 * configuration order, so an earlier matching rule wins.
 */
using System;
using System.Collections;

namespace Caltenix.Web.HttpHandler
{
    [Serializable()]
    public class UrlTransmitRulesCollection : CollectionBase
    {
        public UrlTransmitRules this[int index]
        {
            get { return (UrlTransmitRules)InnerList[index]; }
            set { InnerList[index] = value; }
        }

        public virtual void Add(UrlTransmitRules r)
        {
            InnerList.Add(r);
        }
    }
}
