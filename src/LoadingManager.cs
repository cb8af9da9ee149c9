using UnityEngine;

// Marks a purchase in progress; InputManager ignores the back key while it is set.
public class LoadingManager : Talmeria.Up.Singleton<LoadingManager>
{
    private bool bLoading = false;

    public void LoadingActive(bool active)
    {
        bLoading = active;
    }

    public bool IsLoading()
    {
        return bLoading;
    }
}
