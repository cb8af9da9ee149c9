/*
 * Base for every reply's data; header is an Http_Header value sent as an int.
 */
using UnityEngine;

namespace J_Network.Http
{
    public class Recv_BasicData
    {
        public int header;
    }
}
