/*
 * Wraps one request with its area name; GetJson serializes the whole wrapper as the POST body.
 */
using UnityEngine;
using LitJson;

namespace J_Network.Http
{
    public class Send_Packet
    {
        public string area;
        public Send_BasicData data;

        public string GetJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
