/*
 * Turns each reply's data JSON into its response type and copies the result into HttpManager or
 * MenuUIManager. HttpManager.RecvCallBack picks the handler by the reply's header and passes in
 * only the inner data text.
 */
using UnityEngine;
using LitJson;

namespace J_Network.Http
{
    public static class RecvFunction
    {
        #region Recv
        public static void AuthRP(string text)
        {
            Auth_RP json = JsonMapper.ToObject<Auth_RP>(text);

            Talmeria.Up.Singleton<HttpManager>.Instance.SetToken(json.token);
        }

        public static void SetRankRP(string text)
        {
            SetRank_RP json = JsonMapper.ToObject<SetRank_RP>(text);

            // The server rank is shifted up by one before it is stored, so for example 0 becomes
            // 1.
            Talmeria.Up.Singleton<HttpManager>.Instance.UpdateRank(json.updateRank + 1);
            Debug.Log(json.updateRank);
        }

        public static void GetRankRP(string text)
        {
            GetRank_RP json = JsonMapper.ToObject<GetRank_RP>(text);
            // Shifted by one like SetRankRP; a server rank of -1 becomes 0, which UpdateRank then
            // stores as -1.
            Talmeria.Up.Singleton<HttpManager>.Instance.UpdateRank(json.rank + 1, json.score);
        }

        /// <summary>
        /// Only logs the list. Each key containing "header" is skipped, and idx tracks the key's
        /// position so json[idx] is the value for that key.
        /// </summary>
        public static void GetRankListRP(string text)
        {
            JsonData json = JsonMapper.ToObject(text);

            var iter = json.Keys.GetEnumerator();
            int idx = 0;

            while (iter.MoveNext())
            {
                if (true == iter.Current.ToString().Contains("header"))
                {
                    idx++;
                    continue;
                }

                Debug.Log("key : " + iter.Current + " value : " + json[idx]);
                idx++;
            }
        }

        public static void GetNicknameRP(string text)
        {
            GetNickname_RP json = JsonMapper.ToObject<GetNickname_RP>(text);

            // Only 0 stores the returned nickname; -1, 1 and any other value leave the current
            // nickname unchanged.
            switch (json.db_result)
            {
                case 0:
                    {
                        Talmeria.Up.Singleton<HttpManager>.Instance.SetNickname(json.nickName);
                    }
                    break;
                case -1:
                    {
                    }
                    break;
                case 1:
                    {
                    }
                    break;
            }

            Debug.Log("db_result : " + json.db_result);

            Debug.Log("nickname : " + json.nickName);
        }

        public static void SetNicknameRP(string text)
        {
            SetNickname_RP json = JsonMapper.ToObject<SetNickname_RP>(text);

            // 0 accepts the name and closes the nickname UI. 2 also stores the returned name while
            // showing a notice. 1 and 3 only show a notice, and other values change nothing.
            switch (json.db_result)
            {
                case 0:
                    {
                        Talmeria.Up.Singleton<MenuUIManager>.Instance.SetNicknameActive(false);
                        Talmeria.Up.Singleton<HttpManager>.Instance.SetNickname(json.nickName);
                        break;
                    }
                case 1:
                    {
                        Talmeria.Up.Singleton<MenuUIManager>.Instance.NicknameNotice = "You got a common name, pick another.";
                        break;
                    }
                case 2:
                    {
                        Talmeria.Up.Singleton<MenuUIManager>.Instance.NicknameNotice = "You're already using " + json.nickName + ".";
                        Talmeria.Up.Singleton<HttpManager>.Instance.SetNickname(json.nickName);
                        break;
                    }
                case 3:
                    {
                        Talmeria.Up.Singleton<MenuUIManager>.Instance.NicknameNotice = "Don't swear, pick something else.";
                        break;
                    }
            }

            Debug.Log("db_result : " + json.db_result);

            Debug.Log("nickname : " + json.nickName);
        }
        #endregion
    }
}
