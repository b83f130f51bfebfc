/*
 * Keeps a local content folder in sync with a per-platform index fetched from a remote bucket.
 * CheckForNewContent downloads the remote index into a temp folder through the Download coroutine.
 * OnIndexDownloaded compares that index with the saved local one and either raises NoNewContent or
 * starts DownloadItems. Each item is fetched in turn, checked against its SHA-1 hash in
 * OnItemDownloaded and moved into the content folder; currentFetch carries the item between the
 * loop and the callbacks. After the loop, the merged currentItems map is written back as the local
 * index and NewContent fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using System.IO;

public class ContentDownloader : IDisposable {
    private const string baseURL = "";
    private const string contentDirName = "Content";
    private const string tempDirName = "ContentTmp";
    private const string indexFileName = "index.txt";
    public delegate void DownloadingHandler(float progress);
    public delegate void NewContentHandler();
    public delegate void NoNewContentHandler();
    public delegate void FailedHandler(string error);
    public event DownloadingHandler Downloading;
    public event NewContentHandler NewContent;
    public event NoNewContentHandler NoNewContent;
    public event FailedHandler Failed;
    private string bucket;
    /// <summary>
    /// Entries known to be installed locally, keyed by file name. It is rebuilt from the saved
    /// index on each check, updated per item as hashes verify, then written out by writeIndex.
    /// </summary>
    private Dictionary<string, ContentItem> currentItems;
    private MonoBehaviour runner;
    
    public ContentDownloader(GameObject go, string bucket) {
        this.bucket = bucket;
        // Takes the first MonoBehaviour on the GameObject only to host coroutines, so the
        // GameObject must carry at least one and stay active while a check runs.
        runner = go.GetComponent<MonoBehaviour>();
    }
    public void CheckForNewContent() {
        string tmpPath = Application.persistentDataPath + "/" + tempDirName;
        // Every download is staged here before verification, and Download writes into this folder
        // without creating it, so it must exist first.
        if (!Directory.Exists(tmpPath)) {
            Directory.CreateDirectory(tmpPath);
        }
        // The remote index sits under the platform folder (for example Android/index.txt) and
        // lands at ContentTmp/index.txt. The outcome arrives later through exactly one of the two
        // callbacks.
        runner.StartCoroutine(Download(GetPlatformName() + "/" + indexFileName, tmpPath + "/" + indexFileName, OnIndexDownloaded, OnIndexDownloadFailed));
    }

    /// <summary>
    /// Requests the bucket-relative name and waits for completion. Network errors go to failed with
    /// the error text; only a successful response is written to disk and reported to done with the
    /// local path.
    /// </summary>
    private System.Collections.IEnumerator Download(string name, string path, Action<string> done, Action<string> failed) {
        WWW www = new WWW(baseURL + bucket + "/" + name);
        yield return www;
        if (www.error != null) {
            failed(www.error);
        } else {
            File.WriteAllBytes(path, www.bytes);
            done(path);
        }
    }

    private System.Collections.IEnumerator DownloadItems(List<ContentItem> toDownload) {
        string tmpPath = Application.persistentDataPath + "/" + tempDirName;
        for (int i = 0; i < toDownload.Count; i ++) {
            // Must be set before the download starts, because OnItemDownloaded and
            // OnItemDownloadFailed read currentFetch instead of taking the item as a parameter.
            currentFetch = toDownload[i];
            // Yielding the nested coroutine makes items download strictly one at a time. The
            // staged file keeps only the last path segment, so sub/a.png is staged as
            // ContentTmp/a.png and placed under its full name later.
            yield return runner.StartCoroutine(Download(GetPlatformName() + "/" + currentFetch.fileName, tmpPath + "/" + Path.GetFileName(currentFetch.fileName), OnItemDownloaded, OnItemDownloadFailed));
            if (Downloading != null) {
                // Progress counts attempts, not successes: with 4 items it reports 0.25, 0.5, 0.75
                // and 1 even if one item failed.
                Downloading((float)(i + 1) / toDownload.Count);
            }
        }
        // Written only after every item has been tried, so the index holds the entries already
        // installed plus those whose hash matched.
        writeIndex();
        OnNewContent();
    }

    /// <summary>
    /// Removes the saved index and the whole content folder, so the next check treats every remote
    /// entry as new. The temp folder is left in place.
    /// </summary>
    public void Reset() {
        string indexPath = Application.persistentDataPath + "/" + indexFileName;
        if (File.Exists(indexPath)) {
            File.Delete(indexPath);
        }
        String basePath = GetContentPath();
        if (Directory.Exists(basePath)) {
            Directory.Delete(basePath, true);
        }
    }
    
    public static string GetContentPath() {
        return Application.persistentDataPath + "/" + contentDirName;
    }
    
    public void Dispose()
    {        
    }

    public static string GetPlatformName() {
        // Both editor platforms share one folder name, and any platform not listed falls to
        // Standalone.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
			case RuntimePlatform.WindowsEditor:
				return "Editor";
			case RuntimePlatform.OSXEditor:
				return "Editor";			
            default:
                return "Standalone";
        }
    }
    
    private void OnIndexDownloadFailed(string error) {
        UtilScript.Log("Index download failed: " + error);
        OnFailed(error);
    }
    
    private void OnIndexDownloaded(string path) {
        Dictionary<string, ContentItem> newItems = LoadItems(path);
        // LoadItems returns null when the remote index has a malformed line.
        if (newItems == null) {
            OnFailed("Invalid content index");
            return;
        }
        string oldIndexPath = Application.persistentDataPath + "/" + indexFileName;
        if (File.Exists(oldIndexPath)) {
            // Reloaded on every check, so the comparison always uses the index on disk rather than
            // state from an earlier check.
            currentItems = LoadItems(oldIndexPath);
        } else {
            currentItems = new Dictionary<string, ContentItem>();
        }
        List<ContentItem> toDownload = BuildDownloadList(newItems);
        if (toDownload.Count > 0) {
            runner.StartCoroutine(DownloadItems(toDownload));
        } else {
            OnNoNewContent();
        }
    }

    /// <summary>
    /// One index line: file name, hash ("-" for deletion) and version number.
    /// </summary>
    private class ContentItem {
        public string fileName = null;
        public string hash = null;
        public int version = 0;
    }

    /// <summary>
    /// Parses lines of the form name hash version, where the name may contain spaces: every token
    /// before the last two is rejoined with single spaces. For example, "My File.png ab12 3" gives
    /// fileName "My File.png", hash "ab12" and version 3. Blank lines are skipped. A line with
    /// fewer than three tokens, or a version that is not an integer, makes the whole load return
    /// null, and a repeated file name throws from Dictionary.Add.
    /// </summary>
    private static Dictionary<string, ContentItem> LoadItems(string path) {
        UtilScript.Log("Loading index from " + path);
        Dictionary<string, ContentItem> items = new Dictionary<string, ContentItem>();
        using StreamReader reader = new StreamReader(path);
        string line = null;
        while ((line = reader.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0) {
                continue;
            }
            string[] tokens = line.Split();
            if (tokens.Length < 3) {
                return null;
            }
            ContentItem item = new ContentItem();
            item.fileName = tokens[0];
            for (int i = 1; i < tokens.Length - 2; i ++) {
                item.fileName += " " + tokens[i];
            }
            item.hash = tokens[tokens.Length - 2];
            try {
                item.version = Convert.ToInt32(tokens[tokens.Length - 1]);
            } catch (FormatException) {
                return null;
            }
            items.Add(item.fileName, item);
        }
        reader.Close();
        return items;
    }

    private List<ContentItem> BuildDownloadList(Dictionary<string, ContentItem> newItems) {
        List<ContentItem> items = new List<ContentItem>();
        foreach (KeyValuePair<string, ContentItem> pair in newItems) {
            ContentItem item = pair.Value;
            ContentItem oldItem = null;
            bool foundOldItem = currentItems.TryGetValue(item.fileName, out oldItem);
            // An entry is acted on only when it is unknown locally or has a higher version. Equal
            // or lower versions are ignored, so a changed hash alone never triggers a download.
            bool canUpdate = !foundOldItem || oldItem.version < item.version;
            if (canUpdate) {
                // A deletion deletes the local file immediately instead of adding the entry to the
                // download list.
                if (item.hash.Equals("-")) {
                    // File marked for deletion
                    UtilScript.Log(item.fileName + " was deleted");
                    string path = GetContentPath() + "/" + item.fileName;
                    if (File.Exists(path)) {
                        File.Delete(path);
                    }
                } else {
                    UtilScript.Log("Found new version (" + item.version + ") of " + item.fileName);
                    items.Add(item);                    
                }
            }
        }
        return items;
    }    

    /// <summary>
    /// A failed item is only logged. The loop in DownloadItems moves on, and currentItems keeps its
    /// previous entry for that file.
    /// </summary>
    private void OnItemDownloadFailed(string error) {
        UtilScript.Log(currentFetch.fileName + " download failed: " + error);
        currentFetch = null;
    }

    private ContentItem currentFetch = null;

    /// <summary>
    /// Accepts the staged file only when its lowercase hex SHA-1 equals the index hash exactly, so
    /// index hashes must be lowercase. On success, the file replaces any copy in the content folder
    /// and currentItems records the entry for writeIndex. On mismatch, the staged file stays in the
    /// temp folder and the old entry is kept.
    /// </summary>
    private void OnItemDownloaded(string path) {
        string computedHash = ComputeHash(path);
        if (computedHash.Equals(currentFetch.hash)) {             
            string finalPath = GetContentPath() + "/" + currentFetch.fileName;
            string finalDir = Path.GetDirectoryName(finalPath);
            if (!Directory.Exists(finalDir)) {
                Directory.CreateDirectory(finalDir);
            }
            // File.Move throws if the destination exists, so any older copy is removed first.
            if (File.Exists(finalPath)) {
                File.Delete(finalPath);
            }
            File.Move(path, finalPath);
            currentItems[currentFetch.fileName] = currentFetch;
            UtilScript.Log(currentFetch.fileName + " downloaded successfully");
        } else {
            UtilScript.Log("Hash mismatch for " + currentFetch.fileName + ", file hash is " + computedHash + ", should be " + currentFetch.hash);
        }
    }
    
    private string ComputeHash(string path) {
        SHA1 sha1 = new SHA1Managed();
        FileStream stream = new FileStream(path, FileMode.Open);
        byte[] data = sha1.ComputeHash(stream);
        stream.Close();
        return ToHexString(data);
    }
    
    private string ToHexString(byte[] data) {
        // Writes two lowercase hex digits per byte: bytes 0x0A and 0xFF give "0aff", and a SHA-1
        // digest yields 40 characters.
        var output = new StringBuilder(data.Length * 2);
        for (int i = 0; i < data.Length; i++) {
            output.AppendFormat("{0:x2}", data[i]);
        }
        return output.ToString();
    }
    
    private void writeIndex() {
        // Overwrites the saved index with one "name hash version" line per entry, the same format
        // LoadItems reads back.
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/" + indexFileName);
        foreach (KeyValuePair<String, ContentItem> pair in currentItems) {
            writer.WriteLine(pair.Value.fileName + " " + pair.Value.hash + " " + pair.Value.version);
        }
        writer.Close();        
    }
    
    private void OnNewContent() {
        UtilScript.Log("New content downloaded!");
        if (NewContent != null) {
            NewContent();
        }
    }
    
    private void OnNoNewContent() {
        UtilScript.Log("No new content available");
        if (NoNewContent != null) {
            NoNewContent();
        }
    }
    
    private void OnFailed(string error) {
        UtilScript.Log("Content downloading failed: " + error);
        if (Failed != null) {
            Failed(error);
        }
    }
	
}
