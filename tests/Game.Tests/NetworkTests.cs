using Talmeria.Up;
using UnityEngine;
using Xunit;

// The backend jobs: token, nickname and rank through HttpManager and the server stand-in.
public class NetworkTests
{
    const string Panel = "UI Root_Menu/Panel_SetNickname";

    [Fact]
    public void SignedInWithoutNicknameTheMatchButtonAsksForOne()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            Env.Menu();
            Env.Frames(10);
            Assert.Contains(server.Log(), l => l.EndsWith(" auth"));
            Assert.Contains(server.Log(), l => l.EndsWith(" getnickname"));
            Assert.False(Singleton<HttpManager>.Instance.IsNickName());

            Env.Do("tap UI Root_Menu/Panel_Menu/BT_MatchMode");
            Assert.True(GameObject.Find(Panel) != null);
            Assert.True(GameObject.Find("UI Root_Menu/Panel_SearchingUser") == null);
        }
    }

    [Fact]
    public void ANicknameIsStoredUnlessEmptyOrHeldByAnotherUser()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            server.Post("{\"area\":\"setnickname\",\"data\":{\"strUserID\":\"other-user\",\"strNickname\":\"Taken\",\"header\":3,\"token\":\"\",\"timeOut\":10.0}}");
            string data = Env.Menu();
            Env.Frames(10);
            Env.Do("tap UI Root_Menu/Panel_Menu/BT_MatchMode", "tap " + Panel + "/BT_Send", "frames 5");
            Assert.DoesNotContain(server.Log(), l => l.EndsWith("index.php setnickname"));

            Env.Do("type " + Panel + "/NicknameBox/Chat/Label Taken", "tap " + Panel + "/BT_Send", "frames 5");
            Assert.Equal("You got a common name, pick another.", GameObject.Find(Panel + "/NicknameBox/notice").GetComponent<UILabel>().text);
            Assert.False(Singleton<HttpManager>.Instance.IsNickName());

            Env.Do("type " + Panel + "/NicknameBox/Chat/Label Ace", "tap " + Panel + "/BT_Send", "frames 5");
            Assert.True(GameObject.Find(Panel) == null);
            Assert.Equal("Ace", GameObject.Find("UI Root_Menu/Panel_Menu/Nickname").GetComponent<UILabel>().text);

            Env.Menu(data);
            Env.Frames(10);
            Assert.Equal("Ace", Singleton<HttpManager>.Instance.GetNickname());
        }
    }
}
