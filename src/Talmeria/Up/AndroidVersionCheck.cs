/*
 * Reads the installed app's version name and version code through Unity's Java bridge. It goes
 * from UnityPlayer's current activity to the application context's PackageManager and asks it for
 * this package's PackageInfo. The name is fetched once and cached in a static field, while the
 * code is fetched again on every call.
 */
using UnityEngine;

namespace Talmeria.Up
{
/// <summary>
/// 安卓里的应用版本检查类
/// </summary>
public class AndroidVersionCheck
{
    /// <summary>
    /// 获取APP VersionName (APK里的VersionName)
    /// </summary>
    protected static string verName = null;

    public static string GetAppVersionName()
    {
        if (verName == null)
        {
            var pi = GetPackageInfo();
            verName = pi.Get<string>("versionName");
        }
        return verName;
    }

    /// <summary>
    /// 获取APP VersionCode (APK)
    /// </summary>
    public static int GetAppVersionCode()
    {
        AndroidJavaObject pi = GetPackageInfo();
        return pi.Get<int>("versionCode");
    }

    /// <summary>
    /// 获取 PackageInfo 对象 (APK)
    /// </summary>
    public static AndroidJavaObject GetPackageInfo()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject appContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject pm = appContext.Call<AndroidJavaObject>("getPackageManager");
        // Flags 0 asks for the basic PackageInfo without any optional sections.
        return pm.Call<AndroidJavaObject>("getPackageInfo", appContext.Call<string>("getPackageName"), 0);
    }
}
}
