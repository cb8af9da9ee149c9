/*
 * Downloads asset bundles listed in a remote manifest, checks and stores them, loads them, and
 * then serves prefabs, data tables and textures out of them. The stages depend on each other's
 * state. PatchVersionCheck fetches the manifest, fills downLoadList and then calls the check
 * callback. PatchDownload fetches each listed file, verifies its MD5, writes it under the
 * persistent data path and records it in VersionData. LoadBundle then opens every recorded bundle
 * into the single key-0 entry of assetBundles. The state field tells Update which progress value
 * to show, and failures go to the exit popup callback.
 */
using Talmeria.Up;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : Singleton<AssetBundleManager>
{
    //управление
    public delegate void PatchCheckCallback();
    /// <summary>
    /// Static, so one callback is shared by every instance. It is called with no null test when the
    /// version check ends, so it must be set before PatchVersionCheck runs.
    /// </summary>
    static PatchCheckCallback patchCheckCallback;

    //다운로드
    public delegate void PatchDownLoadCallback();
    /// <summary>
    /// Called when the download loop finishes, when there is nothing to download, or when a save
    /// fails but the bundles already on disk still pass LocalBundleCheck.
    /// </summary>
    static PatchDownLoadCallback patchDownLoadCallback;

    //실패
    public delegate void ExitPopupCallback(string notice, string buttonText);
    /// <summary>
    /// Receives a message and a button text whenever a stage gives up. It is also called without a
    /// null test.
    /// </summary>
    static ExitPopupCallback exitPopupCallback;

    UIProgressBar progressBar;
    UILabel progressLabel;

    //URL
    public string url = "http://assets.example/v1/AUTH_00000000-0000-0000-0000-000000000000/HighArc_Android/";

    /// <summary>
    /// Chooses which progress source Update copies into the bar.
    /// </summary>
    AssetBundleState state;

    //버전 체크 wwww
    WWW versionWWW;
    /// <summary>
    /// Holds the manifest entries that need fetching. Built by the version check and walked in
    /// order by Coroutine_PatchDownload.
    /// </summary>
    List<DownLoadNode> downLoadList = new List<DownLoadNode>();

    //패치 다운 wwww
    WWW patchWWW;
    /// <summary>
    /// Per-bundle progress for LoadBundle, stepped from 0 to 1 as each bundle is opened.
    /// </summary>
    float BundleLoadProgress;

    DateTime limitTime; //다운대기시간

    //원본
    public Dictionary<int, AssetData> assetBundles = new Dictionary<int, AssetData>();

    /// <summary>
    /// While true, Update leaves the progress bar alone. Start and PatchVersionCheck reset it to
    /// false.
    /// </summary>
    bool bExitProcess;

    void Start()
    {
        bExitProcess = false;
    }

    void Update()
    {
        if (true == bExitProcess)
            return;

        if (null != progressBar)
        {
            // WWW progress runs from 0 to 1. Each case null-checks its request because the bar can
            // exist before any request starts.
            switch (state)
            {
                case AssetBundleState.VersionCheck:
                    {
                        if (null != versionWWW)
                            progressBar.value = versionWWW.progress;
                        break;
                    }
                case AssetBundleState.DownLoad:
                    {
                        if (null != patchWWW)
                            progressBar.value = patchWWW.progress;
                        break;
                    }
                case AssetBundleState.BundleLoad:
                    {
                        // LoadBundle runs inside a single call, so Update only sees the value left
                        // after the last bundle.
                        progressBar.value = BundleLoadProgress;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Both are optional, and every use in this class tests them for null first.
    /// </summary>
    public void SetProgressBar(UIProgressBar bar, UILabel label)
    {
        this.progressBar = bar;
        this.progressLabel = label;
    }

    public void SetPatchCheckCallback(PatchCheckCallback callback)
    {
        patchCheckCallback = callback;
    }

    public void SetPatchDownLoadCallback(PatchDownLoadCallback callback)
    {
        patchDownLoadCallback = callback;
    }

    public void SetExitPopupCallback(ExitPopupCallback callback)
    {
        exitPopupCallback = callback;
    }

    public void PatchVersionCheck()
    {
        bExitProcess = false;
        state = AssetBundleState.VersionCheck;
        if (null != progressLabel)
        {
            progressLabel.text = string.Empty;
            progressLabel.ProcessText();
        }
        // Loads the saved record before the coroutine compares manifest entries against it.
        // Clearing the list keeps entries from an earlier check from being fetched twice.
        VersionData.Instance.Load();
        downLoadList.Clear();

        StartCoroutine(Coroutine_PatchVersionCheck());
    }

    IEnumerator Coroutine_PatchVersionCheck()
    {
        limitTime = System.DateTime.Now.AddSeconds(5);

        versionWWW = new WWW(url + "version.html");

        if (null != progressLabel)
        {
            progressLabel.text = string.Empty;
            progressLabel.ProcessText();
        }

        // On error, the popup is shown and patchCheckCallback is never reached.
        yield return versionWWW;

        if (false == string.IsNullOrEmpty(versionWWW.error))
        {
            if (null != progressLabel)
            {
                progressLabel.text += string.Empty;
                progressLabel.ProcessText();
            }
            exitPopupCallback("Got nothing\nelse to load.", "Done!");
            Debug.Log("PatchLog : not bundle");
            yield break;
        }
        // Trimming and then appending "\n" guarantees the last line has the terminator that the
        // size parse searches for.
        string wwwText = versionWWW.text.Trim() + "\n";
        bool bAllDown = false;

        if (false == Singleton<VersionData>.CheckInstance())
            Singleton<VersionData>.Create();
        // With no saved version file, bAllDown queues every manifest entry.
        if (false == VersionData.Instance.CheckFile())
        {
            Debug.Log("PatchLog : AllDown");
            bAllDown = true;
        }

        // Each line must be "hash|path|size\n". For example, "ab12|ui.unity3d|2048\n" gives
        // hashCode "ab12", filePath "ui.unity3d" and size 2048. A line without two '|' characters
        // or with a non-integer size makes Substring or Convert.ToInt32 throw, which ends the
        // coroutine.
        while (0 < wwwText.Trim().Length)
        {
            DownLoadNode node = new DownLoadNode();

            int hashcodeLastIdx = wwwText.IndexOf("|");
            node.hashCode = wwwText.Substring(0, hashcodeLastIdx);
            wwwText = wwwText.Remove(0, hashcodeLastIdx + 1);

            int filePathLastIdx = wwwText.IndexOf("|");
            node.filePath = wwwText.Substring(0, filePathLastIdx);
            wwwText = wwwText.Remove(0, filePathLastIdx + 1);

            int fileSizeLastIdx = wwwText.IndexOf("\n");
            node.size = Convert.ToInt32(wwwText.Substring(0, fileSizeLastIdx));
            // TrimStart drops blank lines before the next entry, so the loop test sees an empty
            // remainder once the last line is consumed.
            wwwText = wwwText.Remove(0, fileSizeLastIdx + 1).TrimStart();

            Debug.Log("version : " + node.filePath + " : " + node.size);

            // An entry is queued on a full download, when VersionData's check of hash, path and
            // size fails, or when the local file is missing or has a different length.
            if (true == bAllDown ||
                false == VersionData.Instance.FileListCheck(node.hashCode, node.filePath, node.size) ||
                false == FileCheck(node.filePath, node.size))
            {
                downLoadList.Add(node);
            }
        }

        if (null != progressLabel)
        {
            progressLabel.text = string.Empty;
            progressLabel.ProcessText();
        }

        patchCheckCallback();
    }
    
    public void PatchDownload()
    {
        state = AssetBundleState.DownLoad;

        // With nothing queued, the download callback fires at once and no coroutine starts.
        if (0 >= downLoadList.Count)
        {
            patchDownLoadCallback();
            return;
        }

        if (null != progressLabel)
        {
            progressLabel.text = string.Empty;
            progressLabel.ProcessText();
        }
        
        StartCoroutine(Coroutine_PatchDownload());
    }

    IEnumerator Coroutine_PatchDownload()
    {
        Debug.Log("DownLoad..." + downLoadList.Count);

        for (int i = 0; i < downLoadList.Count; ++i)
        {
            string filePath = url + downLoadList[i].filePath;
            if (null != progressLabel)
            {
                progressLabel.text = (i + 1) + " / " + downLoadList.Count;
            }

            // Integer division rounds down to whole MB. For example, 2,500,000 bytes gives 2 MB,
            // so the limit is 30 + 60 = 90 seconds.
            int fileMBsize = downLoadList[i].size / 1024 / 1024;
            float AddSecond = 30 + (fileMBsize * 30);   // 30초 기본 + 1M당 30초씩 추가
            limitTime = System.DateTime.Now.AddSeconds(AddSecond); 

            Debug.Log("DownLoad.File : " + filePath);

            patchWWW = new WWW(filePath);

            yield return patchWWW;

            // A transfer error or hash mismatch stops the whole loop. Files saved before it stay
            // recorded, because each file is recorded as soon as it is written.
            if (false == string.IsNullOrEmpty(patchWWW.error) ||
                false == SecurityManager.Instance.VerifyMd5Hash(patchWWW.bytes, downLoadList[i].hashCode))
            {
                if (null != progressLabel)
                {
                    progressLabel.text += string.Empty;
                    progressLabel.ProcessText();
                }
                exitPopupCallback("Got nothing\nelse to load.", "Done!");
                Debug.Log("PatchLog : not bundle");
                yield break;
            }

            // If the write fails, the previously recorded set is accepted as long as
            // LocalBundleCheck still passes; otherwise the popup is shown.
            if (false == SaveAssetBundle(patchWWW.bytes, downLoadList[i].filePath))
            {
                if (false == LocalBundleCheck())
                {
                    exitPopupCallback("Got nothing\nelse to load.", "Done!");
                    Debug.Log("PatchLog : not bundle");
                    yield break;
                }
                else
                {
                    patchDownLoadCallback();
                    Debug.Log("PatchLog : bundle");
                    yield break;
                }
            }
                
            Debug.Log("DownLoad.File Size : " + patchWWW.bytes.Length + " : " + downLoadList[i].size);
            patchWWW = null;
            // Recording and saving after every file, rather than once at the end, keeps
            // VersionData in step with what is on disk if a later file fails.
            VersionData.Instance.UpdateFile(downLoadList[i].hashCode, downLoadList[i].filePath, downLoadList[i].size);
            VersionData.Instance.Save();
        }

        if (null != progressLabel)
        {
            progressLabel.text = "Patch DownLoad Success";
            progressLabel.ProcessText();
        }
        patchDownLoadCallback();
    }
    
    /// <summary>
    /// FileMode.Create replaces any existing file at persistentDataPath/fileName. Only an
    /// IOException is turned into false; other exceptions pass to the caller.
    /// </summary>
    bool SaveAssetBundle(byte[] byteData, string fileName)
    {
        string savePath = GetPath();
        Debug.Log("savePath : " + savePath);
        
        FileStream ofs = null;
        try
        {
            string saveFilePath = savePath + "/" + fileName;
            ofs = new FileStream(saveFilePath, FileMode.Create);
            ofs.Seek(0, SeekOrigin.Begin);
            ofs.Write(byteData, 0, byteData.Length);
            ofs.Close();
            return true;
        }
        catch (IOException)
        {
            if (null != ofs)
            {
                ofs.Close();
            }
            return false;
        }
    }
    
    /// <summary>
    /// Returns true only when the file exists and its byte length equals size. For example, a
    /// 2047-byte file checked against 2048 returns false.
    /// </summary>
    bool FileCheck(string filePath, int size)
    {
        string savePath = GetPath();
        if (!System.IO.File.Exists(savePath + "/" + filePath))
        {
            return false;
        }

        FileStream dataStream = new FileStream((savePath + "/" + filePath), FileMode.Open);
        if (null == dataStream)
        {
            return false;
        }

        if (size != dataStream.Length)
        {
            dataStream.Close();
            return false;
        }

        dataStream.Close();
        return true;
    }

    /// <summary>
    /// Opens every bundle recorded in VersionData into the list under key 0. It returns false as
    /// soon as a bundle fails to open or an exception is thrown. Bundles opened before that point
    /// stay in assetBundles.
    /// </summary>
    public bool LoadBundle()
    {
        //LOAD
        if (null != progressLabel)
        {
            progressLabel.text = "";
            progressLabel.ProcessText();
        }

        state = AssetBundleState.BundleLoad;

        try
        {
            string savePath = GetPath();

            assetBundles.Clear();
            int loadCount = 0;
            if (null != progressLabel)
                progressLabel.text = "Loading....";
            foreach (DownLoadNode node in VersionData.Instance.GetBundleList().Values)
            {
                BundleLoadProgress = 0.0f;
                BundleLoadProgress = 0.2f;
                UnityEngine.AssetBundle ab = UnityEngine.AssetBundle.LoadFromFile(savePath + "/" + node.filePath);
                BundleLoadProgress = 0.5f;
                if (null != ab)
                {
                    BundleLoadProgress = 0.6f;
                    // All bundles share key 0. The lookup methods below search that one list.
                    if (true == assetBundles.ContainsKey(0))
                    {
                        BundleLoadProgress = 0.7f;
                        assetBundles[0].asset.Add(ab);
                        BundleLoadProgress = 0.8f;
                    }
                    else
                    {
                        BundleLoadProgress = 0.7f;
                        AssetData temp = new AssetData();
                        temp.asset.Add(ab);
                        assetBundles.Add(0, temp);
                        BundleLoadProgress = 0.8f;
                    }
                    BundleLoadProgress = 1.0f;
                    loadCount++;
                }
                else
                    return false;
            }
            
            return true;
        }
        catch {
            return false;
        }
    }

    /// <summary>
    /// Searches bundles in load order, and the first bundle containing the prefab path wins. The
    /// clone takes the asset's name, and its shaders are re-resolved. Returns null when nothing is
    /// loaded or the path is absent.
    /// </summary>
    public GameObject AssetInstantiate(string path, string file)
    {
        if (false == assetBundles.ContainsKey(0))
        {
            return null;
        }

        string bundlePath = "assets/BundleData/" + path + "/" + file + ".prefab";
        for (int i = 0; i < assetBundles[0].asset.Count; i++)
        {
            if (true == assetBundles[0].asset[i].Contains(bundlePath))
            {
                UnityEngine.Object obj = assetBundles[0].asset[i].LoadAsset(bundlePath);
                GameObject temp = (GameObject)UnityEngine.Object.Instantiate(obj);
                temp.name = obj.name;

                RefreshShader(temp);
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as AssetInstantiate, for a ".bytes" asset returned as a TextAsset without
    /// instantiating.
    /// </summary>
    public TextAsset AssetDataTable(string path, string file)
    {
        if (false == assetBundles.ContainsKey(0))
        {
            Debug.Log("ContainsKey false");
            return null;
        }

        string bundlePath = "assets/BundleData/" + path + "/" + file + ".bytes";
        for (int i = 0; i < assetBundles[0].asset.Count; i++)
        {
            if (true == assetBundles[0].asset[i].Contains(bundlePath))
            {
                return (TextAsset)assetBundles[0].asset[i].LoadAsset(bundlePath);
            }
        }
        Debug.Log("no data");
        return null;
    }

    /// <summary>
    /// Same search, for a ".png" under the sprite folder, returned as a Texture.
    /// </summary>
    public Texture AssetLoadUI(string path, string file)
    {
        if (false == assetBundles.ContainsKey(0))
        {
            Debug.Log("AssetLoad false " + path);
            return null;
        }

        string bundlePath = "assets/Graphic_Data/Sources/sprite/" + path + "/" + file + ".png";
        for (int i = 0; i < assetBundles[0].asset.Count; i++)
        {
            if (true == assetBundles[0].asset[i].Contains(bundlePath))
            {
                return (Texture)assetBundles[0].asset[i].LoadAsset(bundlePath);
            }
        }
        return null;
    }

    /// <summary>
    /// For every material on every renderer, including inactive children, swaps the shader for the
    /// one Shader.Find returns under the same name. The change is made on the shared material
    /// objects, so every user of those materials sees it.
    /// </summary>
    public void RefreshShader(GameObject go)
    {
        if (null == go)
            return;

        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        if (null != renderers)
        {
            for (int n = 0; n < renderers.Length; ++n)
            {
                Material[] mts = renderers[n].sharedMaterials;
                if (null != mts)
                {
                    for (int nm = 0; nm < mts.Length; ++nm)
                    {
                        if (null != mts[nm].shader)
                        {
                            string name = mts[nm].shader.name;
                            Shader cur = Shader.Find(name);
                            if (null != cur)
                            {
                                renderers[n].sharedMaterials[nm].shader = cur;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when VersionData exists, its file exists, its bundle list is non-empty and every
    /// listed file passes FileCheck.
    /// </summary>
    bool LocalBundleCheck()
    {
        if (false == Singleton<VersionData>.CheckInstance())
            return false;

        if (false == VersionData.Instance.CheckFile())
            return false;

        if (0 >= VersionData.Instance.GetBundleList().Count)
            return false;

        foreach (DownLoadNode node in VersionData.Instance.GetBundleList().Values)
        {
            if (false == FileCheck(node.filePath, node.size))
                return false;
        }

        return true;
    }
    
    /// <summary>
    /// Every save, size check and bundle load resolves file names against this folder.
    /// </summary>
    string GetPath()
    {
        return Application.persistentDataPath;
    }
}
