// Stand-in for the UCUpdater patch SDK. Instead of an update server it patches from a local folder
// that the host names in Updater.PatchSourceFolder:
//   version.txt   "version = <release client version>" and "url = <store page for a new client>"
//   every other file in the folder (and its subfolders) is a patch file, copied to UCPath.CommonPath
//   under the same relative path when the copy there is missing or different.
// With the version check on, a client whose version differs from the release gets the
// client-version-check state and no patch; a missing folder or version file is an updater error.
// Start runs the check and the copy on a worker thread; the game polls StateCode and Progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UCUpdater
{
    public enum UC_STATE_CODE
    {
        UCUC_IDLE,
        UCUC_UPDATE_SERVER_CONNECTING,
        UCUC_UPDATE_SERVER_CONNECTED,
        UCUC_UPDATE_CLIENT_VERSION_CHECK,
        UCUC_UPDATE_FINISHED,
        UCUC_ERROR,
    }

    public static class UCPath
    {
        /// <summary>Where patched files go.</summary>
        public static string CommonPath { get; set; }
        public static string FileInfoPath { get; set; }
    }

    /// <summary>One file to patch: its path relative to the patch folder and its size.</summary>
    public class FileInfo
    {
        public string Name;
        public long Size;
    }

    /// <summary>The game's update-server settings: "addr;port;company;game;clientVersion;versionCheck;sequence;logAddr".</summary>
    public class UpdaterInfo
    {
        internal string ClientVersion;
        internal bool VersionCheck;
    }

    public class Updater
    {
        /// <summary>The local patch folder that stands for the update server (set by the host).</summary>
        public static string PatchSourceFolder { get; set; }

        // ErrCode values.
        const int ERR_PATCH_SOURCE = 1;
        const int ERR_COPY = 2;

        public interface IBeforePatch
        {
            bool CheckBeforePatch(long patchSize, Queue<FileInfo> patchFiles);
        }

        public interface IDownloadState
        {
            void StartDownload();
            void Downloading(long downloadBytes);
            void StartDeCompress();
            void EndDownloadProcess();
        }

        public class Config
        {
            public int UpdateServerConnectTimeoutMs { get; set; }
            public UpdaterInfo UpdaterInfo { get; set; }
            public Action<string> ExternLogFunc { get; set; }
            public Action<string> ExternErrorLogFunc { get; set; }
            public bool AllowGetCurrentTotalDownloadedBytes { get; set; }
            public int DownloadRetryCount { get; set; }
            public IDownloadState DownloadStateCb { get; set; }
            public IBeforePatch CheckBeforePatchCallback { get; set; }
        }

        Config mConfig;
        Thread mThread;
        volatile bool mReleased;
        volatile float mProgress;
        volatile UC_STATE_CODE mState = UC_STATE_CODE.UCUC_IDLE;

        public float Progress { get { return mProgress; } }
        public UC_STATE_CODE StateCode { get { return mState; } }
        public int ErrCode { get; private set; }
        public int NetworkExceptionCode { get; private set; }
        public string ClientLocalVersion { get; private set; }
        public string ClientReleaseVersion { get; private set; }
        public string ClientDownloadURL { get; private set; }

        /// <summary>Null when the text does not have the eight fields.</summary>
        public static UpdaterInfo CreateUpdaterInfo(string serverInfo)
        {
            string[] fields = serverInfo.Split(';');
            if (fields.Length != 8) return null;
            UpdaterInfo info = new UpdaterInfo();
            info.ClientVersion = fields[4];
            info.VersionCheck = fields[5] != "0";
            return info;
        }

        public bool Init(Config config)
        {
            if (config == null || config.UpdaterInfo == null) return false;
            mConfig = config;
            ClientLocalVersion = config.UpdaterInfo.ClientVersion;
            ClientReleaseVersion = string.Empty;
            ClientDownloadURL = string.Empty;
            return true;
        }

        public void Start()
        {
            mState = UC_STATE_CODE.UCUC_UPDATE_SERVER_CONNECTING;
            mThread = new Thread(Run);
            mThread.IsBackground = true;
            mThread.Start();
        }

        /// <summary>Stops the copy at the next chunk.</summary>
        public void Release()
        {
            mReleased = true;
        }

        void Log(string msg)
        {
            if (mConfig.ExternLogFunc != null) mConfig.ExternLogFunc(msg);
        }

        void Fail(int errCode, string msg, Exception e)
        {
            ErrCode = errCode;
            if (e != null) NetworkExceptionCode = e.HResult;
            if (mConfig.ExternErrorLogFunc != null) mConfig.ExternErrorLogFunc("UCUpdater: " + msg + (e != null ? " (" + e.Message + ")" : ""));
            mState = UC_STATE_CODE.UCUC_ERROR;
        }

        void Run()
        {
            string source = PatchSourceFolder;
            string versionFile = source != null ? Path.Combine(source, "version.txt") : null;
            Dictionary<string, string> release;
            try
            {
                if (source == null || !File.Exists(versionFile))
                {
                    Fail(ERR_PATCH_SOURCE, "no patch folder at " + source, null);
                    return;
                }
                release = ReadVersionFile(versionFile);
            }
            catch (Exception e)
            {
                Fail(ERR_PATCH_SOURCE, "cannot read " + versionFile, e);
                return;
            }
            string version;
            if (!release.TryGetValue("version", out version))
            {
                Fail(ERR_PATCH_SOURCE, versionFile + " has no version", null);
                return;
            }
            ClientReleaseVersion = version;
            string url;
            if (release.TryGetValue("url", out url)) ClientDownloadURL = url;
            mState = UC_STATE_CODE.UCUC_UPDATE_SERVER_CONNECTED;
            Log("UCUpdater: release " + version + ", client " + ClientLocalVersion);

            // A client of another version does not patch; the game decides what to do.
            if (mConfig.UpdaterInfo.VersionCheck && version != ClientLocalVersion)
            {
                mState = UC_STATE_CODE.UCUC_UPDATE_CLIENT_VERSION_CHECK;
                return;
            }

            Queue<FileInfo> files = new Queue<FileInfo>();
            long total = 0;
            try
            {
                foreach (string path in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                {
                    string name = Path.GetRelativePath(source, path);
                    if (name == "version.txt" || SameFile(path, Path.Combine(UCPath.CommonPath, name))) continue;
                    FileInfo fi = new FileInfo();
                    fi.Name = name;
                    fi.Size = new System.IO.FileInfo(path).Length;
                    files.Enqueue(fi);
                    total += fi.Size;
                }
            }
            catch (Exception e)
            {
                Fail(ERR_PATCH_SOURCE, "cannot list " + source, e);
                return;
            }
            Log("UCUpdater: " + files.Count + " files to patch, " + total + " bytes");

            // Declining the patch ends the update without copying.
            if (files.Count > 0 && mConfig.CheckBeforePatchCallback != null
                && !mConfig.CheckBeforePatchCallback.CheckBeforePatch(total, new Queue<FileInfo>(files)))
            {
                mState = UC_STATE_CODE.UCUC_UPDATE_FINISHED;
                return;
            }

            IDownloadState cb = mConfig.DownloadStateCb;
            if (cb != null) cb.StartDownload();
            long done = 0;
            byte[] buffer = new byte[64 * 1024];
            foreach (FileInfo fi in files)
            {
                string dest = Path.Combine(UCPath.CommonPath, fi.Name);
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    using (FileStream input = File.OpenRead(Path.Combine(source, fi.Name)))
                    using (FileStream output = File.Create(dest))
                    {
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (mReleased) return;
                            output.Write(buffer, 0, n);
                            done += n;
                            if (cb != null) cb.Downloading(n);
                            mProgress = total > 0 ? (float)done / total : 1f;
                        }
                    }
                }
                catch (Exception e)
                {
                    Fail(ERR_COPY, "cannot copy " + fi.Name, e);
                    return;
                }
            }
            if (cb != null) cb.EndDownloadProcess();
            mProgress = 1f;
            mState = UC_STATE_CODE.UCUC_UPDATE_FINISHED;
        }

        static Dictionary<string, string> ReadVersionFile(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return values;
        }

        static bool SameFile(string a, string b)
        {
            if (!File.Exists(b) || new System.IO.FileInfo(a).Length != new System.IO.FileInfo(b).Length) return false;
            return File.ReadAllBytes(a).AsSpan().SequenceEqual(File.ReadAllBytes(b));
        }
    }
}
