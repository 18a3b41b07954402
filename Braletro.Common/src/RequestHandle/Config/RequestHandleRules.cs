/*
 * Holds one rewrite rule as a match pattern and its target, plus the list type that
 * RequestHandleConfiguration.GetConfig fills and caches. GetConfig edits LookFor to fill
 * placeholders before adding the rule.
 */
using System;
using System.Collections.Generic;

namespace Braletro.Common.RequestHandle.Config
{
    #region 请求处理规则

    /// <summary>
    /// 应用请求处理配置的请求处理规则
    /// </summary>
    public class RequestHandleRules
    {
        private string _LookFor;
        private string _SendTo;

        /// <summary>
        /// 匹配模式
        /// </summary>
        public string LookFor
        {
            set { _LookFor = value; }
            get { return _LookFor; }
        }

        /// <summary>
        /// 重写目标
        /// </summary>
        public string SendTo
        {
            set { _SendTo = value; }
            get { return _SendTo; }
        }

    }

    #endregion

    #region 请求处理规则集

    /// <summary>
    /// 应用请求处理配置的请求处理规则集
    /// </summary>
    [Serializable]
    public class RequestHandleRulesCollection : List<RequestHandleRules>
    {
    }

    #endregion
}
