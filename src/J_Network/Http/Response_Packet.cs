/*
 * Reply data types read by JsonMapper.ToObject, which matches JSON keys to these public field
 * names, so renaming a field changes which key is read.
 */
using UnityEngine;
using LitJson;

namespace J_Network.Http
{
    #region RecvPacket

    public class Auth_RP : Recv_BasicData
    {
        public string token;
    }

    public class GetNickname_RP : Recv_BasicData
    {
        public int db_result;
        public string nickName;
    }

    public class SetNickname_RP : Recv_BasicData
    {
        public int db_result;
        public string nickName;
    }

    public class SetRank_RP : Recv_BasicData
    {
        public int updateRank;
    }

    public class GetRank_RP : Recv_BasicData
    {
        public int rank;
        public int score;
    }
   #endregion
}
