/*
 * Request bodies, one per Http_Header value. Each constructor sets its own header, which becomes
 * the packet's area name and is echoed back by the server to pick the reply handler. Each
 * constructor also sets a 10-second timeOut, which HttpProcess uses as the request deadline. The
 * token field inherited from Send_BasicData is filled in by HttpManager when the request is
 * queued.
 */
using UnityEngine;

namespace J_Network.Http
{
    #region SendPacket

    public class Auth : Send_BasicData
    {
        public string strUDID;
        public Auth()
        {
            header = Http_Header.auth;
            timeOut = 10;
        }
    }

    public class GetRankList : Send_BasicData
    {
        public GetRankList()
        {
            header = Http_Header.getranklist;
            timeOut = 10;
        }
    }

    public class GetNickname : Send_BasicData
    {
        public string strUserID;

        public GetNickname()
        {
            header = Http_Header.getnickname;
            timeOut = 10;
        }
    }

    public class SetNickname : Send_BasicData
    {
        public string strUserID;
        public string strNickname;
        
        public SetNickname()
        {
            header = Http_Header.setnickname;
            timeOut = 10;
        }
    }

    public class SetRank : Send_BasicData
    {
        public string strNickname;
        public int score;

        public SetRank()
        {
            header = Http_Header.setrank;
            timeOut = 10;
        }
    }

    public class GetRank : Send_BasicData
    {
        public string  strNickname;

        public GetRank()
        {
            header = Http_Header.getrank;
            timeOut = 10;
        }
    }

    #endregion
}
