/*
 * Reads the UrlTransmitConfig section and turns it into a UrlTransmitConfiguration by XML
 * deserialization through the section handler. The result is kept in the ASP.NET cache so that
 * later requests reuse it without reading the configuration again.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Web;
using System.Configuration;

namespace Caltenix.Web.HttpHandler
{

    [XmlRoot("UrlTransmitConfig")]
    [Serializable()]
    public class UrlTransmitConfiguration
    {
        private UrlTransmitRulesCollection rules;
        public UrlTransmitRulesCollection Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        public static UrlTransmitConfiguration GetConfig()
        {
            UrlTransmitConfiguration fsc;
            // The section is loaded only when the cache entry is absent, for example on first use
            // or after the cache has dropped it.
            if (HttpContext.Current.Cache["UrlTransmitConfig"] == null)
            {
                fsc = (UrlTransmitConfiguration)System.Configuration.ConfigurationSettings.GetConfig("UrlTransmitConfig");
                HttpContext.Current.Cache.Insert("UrlTransmitConfig", ConfigurationSettings.GetConfig("UrlTransmitConfig"));
            }
            return (UrlTransmitConfiguration)HttpContext.Current.Cache["UrlTransmitConfig"];
        }
    }

     
     public class UrlTransmitSerializerSectionHandler : IConfigurationSectionHandler 
     { 
         public virtual object Create(object parent, object configContext, XmlNode section) 
         { 
             XmlSerializer ser = new 
             XmlSerializer(typeof(UrlTransmitConfiguration)); 
             // The section element must be named UrlTransmitConfig to match the XmlRoot name, or
             // deserialization throws.
             return ser.Deserialize(new XmlNodeReader(section)); 
         }		
		 
     }
}
