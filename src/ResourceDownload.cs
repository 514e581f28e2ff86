/*
 * Queues asset-bundle files that are not yet in local storage and downloads them one at a time
 * from Update, reporting to a cFormCheckDownload form. InitDownload must run first: it parses two
 * tab-separated text resources into m_2ndDownload and m_3thDownload. The Check methods rebuild the
 * shared queue m_DownloadTemp and its size total m_iTotalSize, then call the form's ForceDownload;
 * the Download methods reuse that total. Update does nothing until SetLock(false), then each frame
 * either polls the one in-flight handle m_PrimryWWW or starts the next queued file, and closes the
 * form once the queue is empty.
 */
using System;
using System.Collections;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ResourceDownload : MonoBehaviour
{
    public UnityScript.Lang.Array m_2ndDownload;

    public UnityScript.Lang.Array m_3thDownload;

    /// <summary>
    /// Pending files, consumed from index 0 so they download in the order the Check methods added
    /// them.
    /// </summary>
    public ArrayList m_DownloadTemp;

    /// <summary>
    /// The single in-flight download; null means Update may start the next queued file.
    /// </summary>
    public BundleDownloadHandle m_PrimryWWW;

    public string m_szCurPath;

    /// <summary>
    /// Starts true, so Update is inert until SetLock(false) is called.
    /// </summary>
    private bool m_bLock;

    public int m_iTotalSize;

    /// <summary>
    /// Running sum of sizes of downloads started since SetLock(false) reset it; it is passed
    /// unchanged to the form's SetPercent.
    /// </summary>
    public int m_iNowSize;

    public ResourceDownload()
    {
        m_DownloadTemp = new ArrayList();
        m_bLock = true;
    }

    public virtual void SetLock(bool bLock)
    {
        m_bLock = bLock;
        if (!bLock) m_iNowSize = 0;
    }

    public virtual bool IsLock()
    {
        return m_bLock;
    }

    public virtual void Update()
    {
        if (m_bLock) return;
        if (main.g_DesktopGame == null) return;
        int number = m_DownloadTemp.Count;
        cFormCheckDownload form = null;
        form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
        // A form that exists but is hidden pauses the queue; with no form at all, downloads still
        // run.
        if (form != null && !form.IsVisible()) return;
        if (m_PrimryWWW != null)
        {
            // Any state other than Downloading counts as finished; on success the bundle is
            // unloaded with true, which also frees objects loaded from it, and the handle is
            // cleared either way.
            if (m_PrimryWWW.state != BundleDownloadState.Downloading)
            {
                if (m_PrimryWWW.error != null)
                    Debug.LogWarning(@"asset error:" + m_szCurPath);
                else
                {
                    if (form != null) form.SetPercent(m_iNowSize);
                    if (m_PrimryWWW.asset) m_PrimryWWW.asset.Unload(true);
                }

                m_PrimryWWW = null;
            }
            else
            {
                // An error reported mid-download drops the handle; the failed file is not
                // re-queued, so the next frame moves on to the following file.
                if (m_PrimryWWW.error != null)
                {
                    Debug.LogWarning(@"asset error:" + m_szCurPath);
                    m_PrimryWWW = null;
                }
            }
        }
        else
        {
            if (m_DownloadTemp.Count == 0)
            {
                // Closing the form makes later Updates return at the visibility check, so
                // download_end is sent once per visible session.
                if (form != null && form.IsVisible())
                {
                    form.Close();
                    main.SendUmengMessage(@"download_end");
                }
            }
            else
            {
                var file = m_DownloadTemp[0] as cFile;
                // The file is removed before the local-storage check, so a file already present is
                // skipped for good and that frame starts nothing.
                m_DownloadTemp.RemoveAt(0);
                int img_version = 0;
                img_version = main.g_ResourcesMgr.GetVer(file.m_szPath);
                var filename = main.g_ResourcesMgr.GetLoadPath() + file.m_szPath;
                m_szCurPath = file.m_szPath;
                if (BundleLoader.Instance.IsInHD(filename))
                {
                    return;
                }

                m_PrimryWWW = BundleLoader.Instance.Download(filename, img_version);
                if (form != null)
                {
                    form.ShowFile(m_szCurPath);
                    // Size is counted when a download starts, so SetPercent at completion includes
                    // the finished file; without a form nothing is counted.
                    m_iNowSize = m_iNowSize + file.m_iSize;
                }
            }
        }
    }

    public virtual void InitDownload()
    {
        string temp = string.Empty;
        TextReader reader = null;
        TextAsset text = null;
        m_2ndDownload = new UnityScript.Lang.Array();
        temp = @"A_2ndDownload";
        text = Resources.Load(temp, typeof(TextAsset)) as TextAsset;
        if (null != text) reader = new StringReader(text.text);
        string line;
        if (reader != null)
        {
            line = reader.ReadLine();
            while (line != null)
            {
                // Each line is path, tab, size; lines with an empty path, such as blank lines, are
                // skipped.
                string[] token = line.Split('\t');
                if (!string.IsNullOrEmpty(token[0]))
                {
                    var newfile = new cFile();
                    newfile.m_szPath = token[0];
                    newfile.m_iSize = UnityBuiltins.parseInt(token[1]);
                    m_2ndDownload.Add(newfile);
                }

                line = reader.ReadLine();
            }

            reader.Close();
        }

        m_3thDownload = new UnityScript.Lang.Array();
        temp = @"A_3thDownload";
        text = Resources.Load(temp, typeof(TextAsset)) as TextAsset;
        if (null != text) reader = new StringReader(text.text);
        if (reader != null)
        {
            line = reader.ReadLine();
            while (line != null)
            {
                string[] token = line.Split('\t');
                if (!string.IsNullOrEmpty(token[0]))
                {
                    var newfile = new cFile();
                    newfile.m_szPath = token[0];
                    newfile.m_iSize = UnityBuiltins.parseInt(token[1]);
                    m_3thDownload.Add(newfile);
                }

                line = reader.ReadLine();
            }

            reader.Close();
        }
    }

    public virtual void Check2ndList()
    {
        // rewarded is the constant true, compared with the player's m_bDownloadReward flag below.
        bool rewarded = true;
        main.SendUmengMessage(@"download2");
        m_DownloadTemp.Clear();
        m_iTotalSize = 0;
        int story_level =
            main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), @"level_limit");
        // Gate: castle level_limit of at least 60 or a reached chapter of at least 5; level 40
        // with chapter 5 passes, level 40 with chapter 4 does nothing.
        if (story_level >= 60 || main.g_PlayerProp.iChapter_Max >= 5)
        {
            int number = m_2ndDownload.Count;
            for (int i = 0; i < number; i++)
            {
                var file = m_2ndDownload[i] as cFile;
                // Only entries whose full load path is not already in local storage are queued and
                // added to the total.
                if (!RuntimeServices.EqualityOperator(file, null) &&
                    !BundleLoader.Instance.IsInHD(main.g_ResourcesMgr.GetLoadPath() + file.m_szPath))
                {
                    m_DownloadTemp.Add(file);
                    m_iTotalSize = m_iTotalSize + file.m_iSize;
                }
            }

            // ShowForm[0] is cleared on both early exits and set true only when the form is found
            // and opened.
            if (main.g_DesktopGame == null)
            {
                main.g_ShowFormControlA.ShowForm[0] = false;
                return;
            }

            int count = m_DownloadTemp.Count;
            // The form still opens with nothing to download while m_bDownloadReward is not true.
            if (count <= 0 && main.g_PlayerProp.m_bDownloadReward == rewarded)
            {
                main.g_ShowFormControlA.ShowForm[0] = false;
                return;
            }

            cFormCheckDownload form = null;
            form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
            if (form != null)
            {
                main.g_ShowFormControlA.ShowForm[0] = true;
                form.ForceDownload(true, m_iTotalSize, 2);
            }
        }
    }

    public virtual bool Check2ndListNeedDownload()
    {
        bool rewarded = true;
        // Unlike Check2ndList, this applies no level or chapter gate.
        m_DownloadTemp.Clear();
        int number = m_2ndDownload.Count;
        for (int i = 0; i < number; i++)
        {
            var file = m_2ndDownload[i] as cFile;
            if (!RuntimeServices.EqualityOperator(file, null) &&
                !BundleLoader.Instance.IsInHD(main.g_ResourcesMgr.GetLoadPath() + file.m_szPath))
            {
                m_DownloadTemp.Add(file);
                m_iTotalSize = m_iTotalSize + file.m_iSize;
            }
        }

        // Returns true as soon as any file is missing; with none missing it opens the form only if
        // the reward flag is not yet true, then returns false.
        if (m_DownloadTemp.Count > 0) return true;
        if (main.g_PlayerProp.m_bDownloadReward != rewarded)
        {
            cFormCheckDownload form = null;
            form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
            if (form != null) form.ForceDownload(true, m_iTotalSize, 2);
        }

        return false;
    }

    public virtual void Download2ndList()
    {
        cFormCheckDownload form = null;
        form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
        // Uses m_iTotalSize as left by the last Check call, so one of them must run first to fill
        // the queue and total.
        if (form != null) form.ForceDownload(false, m_iTotalSize, 21);
    }

    public virtual void Check3thList()
    {
        bool rewarded = true;
        main.SendUmengMessage(@"download3");
        m_DownloadTemp.Clear();
        m_iTotalSize = 0;
        int story_level =
            main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), @"level_limit");
        // Gate: level_limit of at least 100 or chapter of at least 13; the queue then holds
        // missing second-list files before third-list ones, and the total covers both.
        if (story_level >= 100 || main.g_PlayerProp.iChapter_Max >= 13)
        {
            int number = m_2ndDownload.Count;
            int i = 0;
            cFile file;
            for (; i < number; i++)
            {
                file = m_2ndDownload[i] as cFile;
                if (!RuntimeServices.EqualityOperator(file, null) &&
                    !BundleLoader.Instance.IsInHD(main.g_ResourcesMgr.GetLoadPath() + file.m_szPath))
                {
                    m_DownloadTemp.Add(file);
                    m_iTotalSize = m_iTotalSize + file.m_iSize;
                }
            }

            number = m_3thDownload.Count;
            i = 0;
            cFile file2;
            for (; i < number; i++)
            {
                file2 = m_3thDownload[i] as cFile;
                if (!RuntimeServices.EqualityOperator(file2, null) &&
                    !BundleLoader.Instance.IsInHD(main.g_ResourcesMgr.GetLoadPath() + file2.m_szPath))
                {
                    m_DownloadTemp.Add(file2);
                    m_iTotalSize = m_iTotalSize + file2.m_iSize;
                }
            }

            // Unlike Check2ndList, these exits leave ShowForm untouched.
            if (main.g_DesktopGame == null) return;
            int count = m_DownloadTemp.Count;
            if (count <= 0 && main.g_PlayerProp.m_bDownloadReward2 == rewarded) return;
            cFormCheckDownload form = null;
            form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
            if (form != null) form.ForceDownload(true, m_iTotalSize, 5);
        }
    }

    public virtual bool Check3thListNeedDownload()
    {
        bool rewarded = true;
        m_DownloadTemp.Clear();
        // Only the third list is scanned here, with the total reset first.
        m_iTotalSize = 0;
        int number = m_3thDownload.Count;
        for (int i = 0; i < number; i++)
        {
            var file = m_3thDownload[i] as cFile;
            if (!RuntimeServices.EqualityOperator(file, null) &&
                !BundleLoader.Instance.IsInHD(main.g_ResourcesMgr.GetLoadPath() + file.m_szPath))
            {
                m_DownloadTemp.Add(file);
                m_iTotalSize = m_iTotalSize + file.m_iSize;
            }
        }

        if (m_DownloadTemp.Count > 0) return true;
        if (main.g_PlayerProp.m_bDownloadReward2 != rewarded)
        {
            cFormCheckDownload form = null;
            form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
            if (form != null) form.ForceDownload(true, m_iTotalSize, 5);
        }

        return false;
    }

    public virtual void Download3thList()
    {
        cFormCheckDownload form = null;
        form = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
        // Same pattern as Download2ndList, relying on the total from a prior Check3th call.
        if (form != null) form.ForceDownload(false, m_iTotalSize, 51);
    }

    public virtual void Main()
    {
    }
}
