/*
 * One redirect rule: LookFor is a regex pattern and SendTo is its replacement, which may refer to
 * captured groups.
 */
namespace Caltenix.Web.HttpHandler
{
    public class UrlTransmitRules
    {
        private string _LookFor;

        public string LookFor
        {
            get { return _LookFor; }
            set { _LookFor = value; }
        }

        private string _SendTo;

        public string SendTo
        {
            get { return _SendTo; }
            set { _SendTo = value; }
        }
    }
}
