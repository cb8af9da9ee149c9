/*
 * Holds the player's ranking-server session state: token, nickname, rank, old rank and score, with
 * -1 meaning a rank or score is not known yet. Start builds the SendList queue and the HttpProcess
 * sender and hooks RecvCallBack to it. Each Update first lets HttpProcess send the front packet,
 * then tries to queue the auth, nickname-lookup and rank-lookup requests; each of these is queued
 * once until Reset re-arms it. Replies come back through RecvCallBack, which removes the answered
 * packet and hands the inner data to a RecvFunction handler, and those handlers write results back
 * through SetToken, SetNickname and UpdateRank.
 */
using UnityEngine;
using J_Network.Http;
using LitJson;

public class HttpManager : Talmeria.Up.Singleton<HttpManager>
{
    /// <summary>
    /// Filled only by RecvFunction.AuthRP; requests copy it when they are queued, so a request
    /// queued before the auth reply carries an empty token.
    /// </summary>
    string m_token;
    
    string m_nickName;
    string m_UserID;
    /// <summary>
    /// Rank, old rank and score start at -1, which GetRankSend's reply and RankClear also use as
    /// "no rank known".
    /// </summary>
    int m_Rank;
    int m_OldRank;
    int m_Score;
    
    /// <summary>
    /// One-shot gates for the per-frame requests in Update; each is cleared once its request is
    /// queued and set again only by Start or Reset.
    /// </summary>
    bool m_CanSendToken;
    bool m_CanSendNickName;
    bool m_CanSendRank;

    void Start()
    {
        m_nickName = "";
        m_token = "";
        m_Rank = -1;
        m_OldRank = -1;
        m_Score = -1;

        m_CanSendToken = true;
        m_CanSendNickName = true;
        m_CanSendRank = true;

        // SendList must exist before HttpProcess runs, because SendProcess quietly does nothing
        // while SendList has no instance.
        Talmeria.Up.Singleton<SendList>.Create();

        Talmeria.Up.Singleton<HttpProcess>.Create();
        Talmeria.Up.Singleton<HttpProcess>.Instance.Init("http://203.0.113.10/HighArc/index.php");
        // Every finished request, successful or not, reaches RecvCallBack through this delegate.
        Talmeria.Up.Singleton<HttpProcess>.Instance.recvCallback += new HttpProcess.RecvCallback(RecvCallBack);
    }
    void Update()
    {
        if (Talmeria.Up.Singleton<HttpProcess>.CheckInstance())
        {
            Talmeria.Up.Singleton<HttpProcess>.Instance.Process();
        }

        // Called every frame, but the gates inside make each of these queue at most one packet
        // until Reset. Auth is queued on the first frame, so it sits ahead of the nickname and
        // rank requests in the queue.
        CreateTokenSend();
        GetNicknameSend();
        GetRankSend();
    }

    public string GetNickname()
    {
        return m_nickName;
    }

    public int GetRank()
    {
        return m_Rank;
    }

    public int GetOldRank()
    {
        return m_OldRank;
    }

    public int GetScore()
    {
        return m_Score;
    }
    public void NickNameClear()
    {
        m_nickName = string.Empty;
    }

    /// <summary>
    /// Forgets rank and score without re-arming GetRankSend, so they stay at -1 until UpdateRank is
    /// called again.
    /// </summary>
    public void RankClear()
    {
        m_Rank = -1;
        m_OldRank = -1;
        m_Score = -1;
    }

    /// <summary>
    /// Re-arms all three one-shot requests, so the next Update queues auth, nickname and rank
    /// again. The token is kept, not cleared.
    /// </summary>
    public void Reset()
    {
        m_nickName = string.Empty;
        m_Rank = -1;
        m_OldRank = -1;
        m_Score = -1;

        m_CanSendToken = true;
        m_CanSendNickName = true;
        m_CanSendRank = true;
    }

    /// <summary>
    /// A network error or a non-success reply leaves the front packet in SendList, so HttpProcess
    /// sends the same packet again on a later frame.
    /// </summary>
    void RecvCallBack(WWW www)
    {
        if (null == www.error)
        {
            Recv_Packet recvData = JsonMapper.ToObject<Recv_Packet>(www.text);

            if (0 == recvData.result &&
                recvData.msg.Contains("success"))
            {
                // Removes the request this reply answers; HttpProcess sends only the front packet,
                // so the front is the one in flight.
                Talmeria.Up.Singleton<SendList>.Instance.DeleteFront();

                // Cuts the raw text so the handler gets only the value of the data field. For
                // example, if "data" starts at index 30, findData becomes 30 + 6 = 36 and the
                // first 36 characters are dropped.
                int findData = www.text.IndexOf("data");
                findData += ("data\":").Length;
                string json = www.text.Remove(0, findData);
                // The int header echoed by the server is cast to Http_Header. A value with no case
                // here is removed from the queue and ignored.
                switch ((Http_Header)recvData.data.header)
                {
                    case Http_Header.auth:
                        {
                            RecvFunction.AuthRP(json);
                        }break;
                    case Http_Header.getranklist:
                        {
                            RecvFunction.GetRankListRP(json);
                        }break;
                    case Http_Header.getnickname:
                        {
                            RecvFunction.GetNicknameRP(json);
                        }break;
                    case Http_Header.setnickname:
                        {
                            RecvFunction.SetNicknameRP(json);
                        }break;
                    case Http_Header.setrank:
                        {
                            RecvFunction.SetRankRP(json);
                        }break;
                    case Http_Header.getrank:
                        {
                            RecvFunction.GetRankRP(json);
                        }break;
                }
            }
        }

    }

    /// <summary>
    /// Used for setrank replies; unlike the two-argument overload, it does not turn 0 into -1.
    /// </summary>
    public void UpdateRank(int rank)
    {
        m_OldRank = m_Rank;
        m_Rank = rank;
    }

    public void UpdateRank(int rank, int score)
    {
        // Rank 0 is stored as -1. GetRankRP passes the server rank plus one, so a server rank of
        // -1 arrives here as 0 and ends up as "no rank".
        if(0 == rank)
        {
            rank = -1;
        }
        // The previous rank is kept in m_OldRank so callers can compare the old rank with the new
        // one.
        m_OldRank = m_Rank;
        m_Rank = rank; 
        m_Score = score;
    }

    public bool IsNickName()
    {
        if (string.IsNullOrEmpty(m_nickName))
        {
            return false;
        }

        return true;
    }

    public void SetToken(string token)
    {
        m_token = token;
    }

    public void SetNickname(string nickname)
    {
        m_nickName = nickname;
    }
    
    #region Send

    /// <summary>
    /// Requests a token for this device; the token field is sent empty and the device id identifies
    /// the player.
    /// </summary>
    public void CreateTokenSend()
    {
        if (!m_CanSendToken)
            return;

        Auth request = new Auth();
        request.token = string.Empty;
        request.strUDID = SystemInfo.deviceUniqueIdentifier;

        Send_Packet container = new Send_Packet();
        container.area = request.header.ToString();
        container.data = request;

        Talmeria.Up.Singleton<SendList>.Instance.Add(container);
        m_CanSendToken = false;
    }

    /// <summary>
    /// Not gated by a flag, so each call queues one more request, but only once a token has been
    /// received.
    /// </summary>
    public void GetHighRankListSend()
    {
        if (string.IsNullOrEmpty(m_token))
            return;

        GetRankList request = new GetRankList();
        request.token = m_token;

        Send_Packet container = new Send_Packet();
        container.area = request.header.ToString();
        container.data = request;

        Talmeria.Up.Singleton<SendList>.Instance.Add(container);
    }

    /// <summary>
    /// Waits until GooglePlayManager exists and reports a real user id; until then it returns
    /// without clearing the gate, so it retries on later frames.
    /// </summary>
    public void GetNicknameSend()
    {
        if (false == Talmeria.Up.Singleton<GooglePlayManager>.CheckInstance())
            return;

        string strUserID = Talmeria.Up.Singleton<GooglePlayManager>.Instance.GetUserID();

        // A user id of "0" is treated like no id at all.
        if (0 == string.Compare(strUserID, "0"))
            return;

        if (string.IsNullOrEmpty(strUserID))
            return;

        if (!m_CanSendNickName)
            return;

        Debug.Log("GetNicknameSend");

        GetNickname request = new GetNickname();
        request.strUserID = strUserID;
        request.token = m_token;

        Send_Packet container = new Send_Packet();
        container.area = request.header.ToString();
        container.data = request;

        Talmeria.Up.Singleton<SendList>.Instance.Add(container);
        m_CanSendNickName = false;
    }

    public void SetNicknameSend(string nickname)
    {
        if (false == Talmeria.Up.Singleton<GooglePlayManager>.CheckInstance())
            return;

        string strUserID = Talmeria.Up.Singleton<GooglePlayManager>.Instance.GetUserID();

        if (0 == string.Compare(strUserID, "0"))
            return;

        SetNickname request = new SetNickname();
        request.strUserID = strUserID;
        request.strNickname = nickname;
        request.token = m_token;

        Send_Packet container = new Send_Packet();
        container.area = request.header.ToString();
        container.data = request;

        Talmeria.Up.Singleton<SendList>.Instance.Add(container);
    }

    /// <summary>
    /// Runs only after a nickname is known, either from the getnickname reply or after a successful
    /// setnickname.
    /// </summary>
    public void GetRankSend()
    {
        if (!IsNickName())
            return;

        if (!m_CanSendRank)
            return;

        GetRank request = new GetRank();
        request.token = m_token;
        request.strNickname = m_nickName;

        Send_Packet container = new Send_Packet();
        container.area = request.header.ToString();
        container.data = request;

        Talmeria.Up.Singleton<SendList>.Instance.Add(container);

        m_CanSendRank = false;
    }

    /// <summary>
    /// Sends a running total, not the single score passed in. For example, with m_Score at 120 a
    /// call with 30 sends 150; with m_Score at -1 it sends 30.
    /// </summary>
    public void SetRankSend(int score)
    {
        if (!IsNickName())
            return;

        // Negative scores are ignored, and m_Score is not changed.
        if (0 > score)
            return;

        if(-1 == m_Score)
        {
            m_Score = score;
        }
        else
        {
            m_Score += score;
        }

        SetRank request = new SetRank();
        request.token = m_token;
        request.strNickname = m_nickName;
        request.score = m_Score;

        Send_Packet container = new Send_Packet();
        container.area = request.header.ToString();
        container.data = request;

        Talmeria.Up.Singleton<SendList>.Instance.Add(container);
    }

    #endregion

}
