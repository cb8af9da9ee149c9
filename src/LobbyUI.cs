using UnityEngine;
using System.Linq;
using Talmeria.Up;

public class LobbyUI
{
    GameObject pnLobbyObj;
    UILabel lbServerName;

    public void Load(GameObject root)
    {
        // The lobby panel lives directly under "UI Root_Menu" and starts hidden, like the other
        // panels MenuUIManager.Load hides.
        pnLobbyObj = root.transform.FindChild("Panel_Lobby").gameObject;
        lbServerName = pnLobbyObj.transform.FindChild("ServerName").GetComponent<UILabel>();
        pnLobbyObj.SetActive(false);
    }

    public void SetMainPanelActive(bool bActive)
    {
        pnLobbyObj.SetActive(bActive);
    }

    // Shows the Photon cloud region the game connected to, e.g. "asia".
    public void SetServerName(string name)
    {
        lbServerName.text = name;
        lbServerName.ProcessText();
    }
}
