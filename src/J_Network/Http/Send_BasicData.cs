/*
 * Common request fields; timeOut is in seconds.
 */
using UnityEngine;

namespace J_Network.Http
{
    public class Send_BasicData
    {
        public Http_Header header;
        public string token;
        public double timeOut;
    }
}
