/*
 * Wraps an ICMP ping to return the round-trip time in milliseconds, or 99999 when the ping fails
 * or throws; GetRequest treats 99999 as no network.
 */
using System;

namespace WMS.Service
{
    /// <summary>  
    /// Ping类，对Ping功能进行扩展  
    /// /// </summary>  
    public class pingHelper
    {
        //Ping对象，ICMP协议  
        private static System.Net.NetworkInformation.Ping pingSender;

        public pingHelper(bool isPing)
        {
            if (isPing)
            {
                // pingSender is static, so each new pingHelper(true) replaces the Ping shared by
                // all instances. With false, pingTime uses the last one created, or hits a null
                // and returns 99999 from the catch.
                pingSender = new System.Net.NetworkInformation.Ping();
            }
        }
        /// <summary>  
        /// ping功能-传入IP或域名返回ping信息  
        /// </summary>  
        /// <param name="addHost">ip地址或域名</param>  
        /// <returns></returns>  
        public long pingTime(string addHost)
        {
            long pingTime = 99999;
            try
            {
                System.Net.NetworkInformation.PingReply reply = pingSender.Send(addHost);
                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    return reply.RoundtripTime;
                }
            }
            catch (Exception)
            { }
            return pingTime;
        }
    }
}
