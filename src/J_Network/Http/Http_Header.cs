using UnityEngine;

namespace J_Network.Http
{
    /// <summary>
    /// Request and reply kinds; replies carry the member's int value, with auth as 0.
    /// </summary>
    public enum Http_Header
    {
        auth,
        getranklist,
        getnickname,
        setnickname,
        getrank,
        setrank
    }
}
