// Stand-in for Photon PUN's PhotonView (classic 1.x API; written from the game's callers; an in-process lobby and room).
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID { get; set; }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

    /// <summary>All/AllBuffered run here at once; Others* go to the other player; *Buffered are kept by the room.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.SendRpc(viewID, methodName, target, parameters ?? new object[0]);
    }

    /// <summary>Runs the [PunRPC] methods (private too) of that name on the GameObject of the view with this id.</summary>
    internal static void Execute(int id, string methodName, object[] args)
    {
        PhotonView view = null;
        foreach (GameObject go in Engine.Objects())
        {
            foreach (PhotonView v in go.GetComponents<PhotonView>()) if (v.viewID == id) { view = v; break; }
            if (view != null) break;
        }
        if (view == null) { Debug.LogError("Received RPC \"" + methodName + "\" for viewID " + id + " but this PhotonView does not exist!"); return; }
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in view.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = null;
            for (System.Type t = mb.GetType(); t != null && method == null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && m.GetParameters().Length == args.Length) { method = m; break; }
            if (method == null) continue;
            found = true;
            try { method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        if (!found) Debug.LogError("PhotonView with ID " + id + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + args.Length + " argument(s).");
    }
}
