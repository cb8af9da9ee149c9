using UnityEngine;
using System.Linq;
using Talmeria.Up;

public class GoogleUI
{
    GameObject btLoginObj;
    GameObject btLogoutObj;

    public void Load(GameObject panelMenu)
    {
        btLoginObj = panelMenu.transform.FindChild("BT_GoogleLogin").gameObject;
        btLogoutObj = panelMenu.transform.FindChild("BT_GoogleLogout").gameObject;

        // A reloaded menu gets no sign-in callback while the user stays signed in, so the buttons
        // follow the current state here.
        GoogleLogin(Singleton<GooglePlayManager>.Instance.IsAuthenticated());
    }

    // Signed in shows the sign-out button; signed out shows the sign-in button.
    public void GoogleLogin(bool signedIn)
    {
        btLoginObj.SetActive(!signedIn);
        btLogoutObj.SetActive(signedIn);
    }
}
