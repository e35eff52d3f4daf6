/*
 * Base for the request classes. A subclass overrides route and declares public properties, and
 * GetPropertiesObject uses reflection to split those properties into URL query pairs, stored in
 * getParameter, and a body string that it returns. The four addresses are copied from CacheInfo
 * when a request is constructed, so later changes to CacheInfo do not reach requests already
 * built. Properties marked [Prevent] are left out of both outputs.
 */
using System;
using System.Text;
using System.Reflection;
using WMS.Core.Attributes;
using System.Web;
using Newtonsoft.Json;
using WMS.Common.Contract;

namespace WMS.Core.Request
{

    public class BaseRequest
    {
        [Prevent]
        public virtual string ServerAddress { get { return _serverAddress; } }

        [Prevent]
        public virtual string OasAddress { get { return _oasAddress; } }

        [Prevent]
        public virtual string AgbsAddress { get { return _agbsAddress; } }

        [Prevent]
        public virtual string AgbsApiAddress { get { return _agbsApiAddress; } }

        [Prevent]
        public virtual string route { get; set; }

        [Prevent]
        public string getParameter { get; set; }



        /// <summary>
        /// Routes append their path directly after ServerAddress, for example ServerAddress
        /// followed by api/Account/Login. CacheInfo.serverUrl therefore has to end with a slash.
        /// </summary>
        private readonly string _serverAddress = CacheInfo.serverUrl;

        private readonly string _oasAddress = CacheInfo.oasAddress;

        private readonly string _agbsAddress = CacheInfo.agbsAddress;

        private readonly string _agbsApiAddress = CacheInfo.AgbsApiAddress;
        /// <summary>
        /// 获取请求对象的所有属性和值, 不以?分割, 适用于post方式
        /// </summary>
        /// <returns></returns>
        public string GetPropertiesObject()
        {
            var paraList = new StringBuilder();
            var parastr = new StringBuilder();
            var properties = GetType().GetProperties();
            if (properties != null && properties.Length > 0)
            {
                foreach (PropertyInfo p in properties)
                {
                    if (p.GetCustomAttribute<PreventAttribute>() == null)
                    {
                        var value = p.GetValue(this);

                        //实体对象
                        if (null != value && (value.GetType().Namespace == "WMS.Core.Query"))
                        {
                            var queryProperties = value.GetType().GetProperties();
                            if (queryProperties != null && queryProperties.Length > 0)
                            {
                                foreach (PropertyInfo pro in queryProperties)
                                {
                                    if (pro.GetCustomAttribute<PreventAttribute>() == null)
                                    {
                                        var valueinner = pro.GetValue(value);
                                        if (valueinner != null && valueinner.ToString() != "")
                                        {
                                            if (paraList.ToString() == string.Empty) { paraList.Append("?"); }
                                            paraList.Append(pro.Name + "=" + HttpUtility.UrlEncode(Convert.ToString(valueinner)) + "&");
                                        }
                                    }
                                }
                            }
                            continue;
                        }
                        if (null != value)
                        {
                            // Entity, RequestForm, Common and Dto objects are serialized to JSON
                            // in the body. If a request has two such properties, their JSON texts
                            // are appended back to back.
                            if ((value.GetType().Namespace == "WMS.Core.Entity") || value.GetType().Namespace == "WMS.Core.RequestForm" || value.GetType().Namespace == "WMS.Core.Common" || value.GetType().Namespace == "WMS.Dto")
                            {

                                value = JsonConvert.SerializeObject(value);

                                parastr.Append(value);
                                continue;
                            }
                        }
                        //集合
                        if (value != null && value.GetType().Namespace == "System.Collections.Generic")
                        {
                            value = JsonConvert.SerializeObject(value);
                            parastr.Append(value);
                            continue;

                        }

                        // Everything else, including null values, becomes name=value.
                        // Convert.ToString turns null into an empty string, so a null property is
                        // sent as name=.
                        if (paraList.ToString() == string.Empty) { paraList.Append("?"); }
                        paraList.Append(p.Name + "=" + HttpUtility.UrlEncode(Convert.ToString(value)) + "&");
                    }
                }
            }
            // Trimming '&' drops the trailing separator, so ?BillId=7&SrvId=2& becomes
            // ?BillId=7&SrvId=2. When no pair was added, getParameter keeps its earlier value.
            string query = paraList.ToString().Trim('&');

            if (!string.IsNullOrWhiteSpace(query))
            {
                this.getParameter = query;
            }

            return parastr.ToString().Trim('&');
        }
    }
}
