/*
 * Keeps the Photon connection in the state set by TryConnect. While connecting is allowed and the
 * client is disconnected, it retries at most once per second and shows the attempt count in the
 * menu notice. While connecting is not allowed, it disconnects any connected or connecting client
 * every frame.
 */
using UnityEngine;

public class PhotonConnect : Photon.MonoBehaviour 
{
    private bool CanTryConnect;

    private int     TryConnectCount;
    private float   TryConnectTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if ((PhotonNetwork.connectionState == ConnectionState.Disconnecting || PhotonNetwork.connectionState == ConnectionState.Disconnected) && CanTryConnect)
        {
            // TryConnectTime holds the earliest time for the next attempt; it is pushed one second
            // ahead before each try.
            if (TryConnectTime < RealTime.time)
            {
                TryConnectTime = RealTime.time + 1f;

                TryConnectCount++;

                Talmeria.Up.Singleton<MenuUIManager>.Instance.SearchingNotice = "TRY SERVER CONNECTING..." + TryConnectCount;
                
                PhotonNetwork.ConnectUsingSettings(Talmeria.Up.Singleton<PhotonManager>.Instance.photonVersion);
            }
        }

        // Switching TryConnect to false is enough to drop an active or pending connection on the
        // next frame.
        if (!CanTryConnect)
        {
			if (PhotonNetwork.connectionState == ConnectionState.Connected || PhotonNetwork.connectionState == ConnectionState.Connecting)
            {
                PhotonNetwork.Disconnect();
            }
        }
    }

    public void TryConnect(bool connect)
    {
        CanTryConnect = connect;
    }

    /// <summary>
    /// Resetting the time to 0 makes the next attempt happen at once, and the count shown restarts
    /// at 1.
    /// </summary>
    public void TryCountDefault()
    {
        TryConnectTime = 0f;
        TryConnectCount = 0;
    }
}
