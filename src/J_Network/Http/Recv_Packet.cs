/*
 * Outer reply envelope; success means result 0 with msg containing "success".
 */
using UnityEngine;

namespace J_Network.Http
{
    public class Recv_Packet
    {
        public int result;
        public string msg;
        public Recv_BasicData data;
    }
}
