/*
 * Downloads remote resources on demand into a local cache folder and hands them to the game as
 * bytes or textures. Constructing an instance maps the resource path to a local file and, if that
 * file is missing, registers the URL in the static downloads table. At most three downloads run at
 * once; the rest wait in the waits queue until a finished download starts the next one. An
 * instance can be yielded from a coroutine, because MoveNext stays true while its URL is listed.
 * Textures decoded from finished files are kept in a static LRU cache keyed by resource path.
 */
using System.IO;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections;

/// <summary>
/// 必要な際にダウンロードを開始し、ゲーム内に受け渡す機構。
/// </summary>
public class LateResource : IEnumerator {

    /// <summary>
    /// LRU キャッシュの初期化。
    /// </summary>
    static LateResource() {
        // Whenever the cache raises EndShrink, unused assets are unloaded so that evicted textures
        // can be freed.
        cache.EndShrink += () => Resources.UnloadUnusedAssets();
    } 

    /// <summary>
    /// インスタンスの初期化。
    /// </summary>
    /// <param name="path"></param>
    public LateResource(string path) {
        if (string.IsNullOrEmpty(path)) {
            throw new ArgumentException("パスが空です。");
        }

        ResourcePath = path;
        LocalPath = getLocalPath(path);

        // ダウンロード始めてねシグナル発信
        if (!File.Exists(LocalPath)) {
            // A file already on disk needs no download, so such an instance is complete
            // immediately.
            RequireDownload(this);
        }
    }

    /// <summary>
    /// ダウンロードしたリソースを取り出す前の事前準備を行う。
    /// ダウンロード開始リクエストを送る。
    /// </summary>
    /// <param name="path"></param>
    public static void Ready(string path) {
        // Null or empty paths are skipped here instead of throwing as the constructor does. The
        // instance is discarded because registering the download is the only effect wanted.
        if (!string.IsNullOrEmpty(path)) {
            new LateResource(path);
        }
    }

    // ダウンロード中の数
    public static int DownloadingCount {
        // Counts queued URLs as well as running ones, since RequireDownload adds every URL to
        // downloads before deciding whether to start it.
        get { return LateResource.downloads.Count; }
    }

    /// <summary>
    /// ダウンロードの終了を待つコルーチンを返す。
    /// </summary>
    /// <returns></returns>
    public static IEnumerator WaitForDownloads() {
        // Polls once per frame until every running and queued download has finished, whether or
        // not it succeeded.
        while (DownloadingCount > 0) {
            yield return null;
        }
    }

    /// <summary>
    /// キャッシュを削除し、未使用アセットのアンロードをする。
    /// </summary>
    public static void ClearCache() {
        cache.Clear();
        Resources.UnloadUnusedAssets();
    }

    // このインスタンスへのパス（リモート）
    public string Url { get { return MyApplication.ResourceServer + ResourcePath; } }

    // このインスタンスへのパス（ローカル）
    public string LocalPath {
        get;
        private set;
    }

    // ダウンロードしているかどうか
    public bool Downloading {
        // True from RequireDownload until OnDownloadFinish removes the URL, for queued and running
        // downloads alike. All instances with the same Url share this state.
        get { return LateResource.downloads.ContainsKey(Url); }
    }

    // ダウンロードが完了しているかどうか
    public bool Complete {
        // A failed download writes no file, so Complete stays false and GetGraphic returns null
        // once Downloading turns false.
        get { return File.Exists(LocalPath); }
    }

    /// <summary>
    /// 読み込む。
    /// </summary>
    /// <returns></returns>
    public byte[] Read() {
        return Complete ? File.ReadAllBytes(LocalPath) : null;
    }

    /// <summary>
    /// 読み込みテクスチャを返す。
    /// 完了していなければnull
    /// </summary>
    /// <returns></returns>
    public Texture2D GetGraphic() {
        if (!Complete) {
            return null;
        }

        // Builds and caches a texture the first time a path is read; later calls from any instance
        // with the same ResourcePath get the cached texture. GetDimension throws for paths outside
        // its known prefixes.
        if (!cache.ContainsKey(ResourcePath)) {
            Vector2 dim = GetDimension(ResourcePath);
            Texture2D tex = new Texture2D((int)dim.x, (int)dim.y, TextureFormat.ARGB4444, false);
            tex.LoadImage(Read());
            cache[ResourcePath] = tex;
        }

        return cache[ResourcePath];
    }

    // キャッシュに保持されているリソースのパス
    public string ResourcePath {
        get;
        private set;
    }

    //
    // coroutine support
    // 

    public bool MoveNext() { return Downloading; }
    /// <summary>
    /// Current is always null, so a coroutine yielding this instance waits a frame between MoveNext
    /// checks.
    /// </summary>
    public object Current { get { return null; } }
    public void Reset() { }

    /// <summary>
    /// ダウンロードを開始する。
    /// </summary>
    /// <param name="url"></param>
    private static void StartDownload(string url) {
        HttpConnector.getInstance().Get(url, OnDownloadFinish); 
    }

    /// <summary>
    /// ダウンロードが終了した時呼び出されるコールバックメソッド。
    /// </summary>
    /// <param name="status"></param>
    /// <param name="www"></param>
    private static void OnDownloadFinish(HttpConnector.Status status, WWW www) {
        if (status == HttpConnector.Status.SUCCESS) {
            string path = downloads[www.url];
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, www.bytes);
        }

        // Removed in both outcomes, which ends Downloading and lets waiting coroutines continue.
        downloads.Remove(www.url);

        // 次に持つのがあるなら取り出す
        if (waits.Count > 0) {
            // Starts one queued URL per finished download, keeping the number of running downloads
            // at the limit.
            StartDownload(waits.Dequeue());
        }
    }

    /// <summary>
    /// パスからローカルのパスを決定する。
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string getLocalPath(string path) {
        // Example: img/land/a.png?v2 splits into img/land/a.png and v2, and gives
        // temporaryCachePath + img/land/a[v2].png. Without a query, or with an empty one, the path
        // is used unchanged. Only the text between the first and second question marks is
        // inserted.
        var sep = path.Split('?');
        if (sep.Length == 1 || sep[1] == string.Empty) {
            return MyApplication.temporaryCachePath + sep[0];
        }

        // [****]を挿入
        var body = sep[0];
        // Matches the last dot whose suffix holds no slash or dot, so a.tar.gz gets the tag before
        // .gz. A name without an extension gets the tag at its end.
        var match = Regex.Match(body, @"\.[^/\.]*?$");
        int insert = match.Success ? match.Index : body.Length;
        return MyApplication.temporaryCachePath + body.Insert(insert, "[" + sep[1] + "]");
    }

    /// <summary>
    /// ダウンロードが必須なことを要求する。
    /// そうでないなら無視する。
    /// </summary>
    /// <param name="seeker"></param>
    private static void RequireDownload(LateResource seeker) {
        // Only the first request for a URL registers it; later instances with that URL just share
        // its state.
        if (downloads.ContainsKey(seeker.Url)) {
            return;
        }

        downloads[seeker.Url] = seeker.LocalPath;

        // The new URL is already counted. The first three requests see counts 1 to 3 and start at
        // once, while a fourth sees 4 and is queued.
        if (LateResource.DownloadingCount <= MAX_SIMULTANEOUS) {
            StartDownload(seeker.Url);
        }
        else {
            waits.Enqueue(seeker.Url);
        }
    }

    /// <summary>
    /// パスを見て大きさを返す。
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static Vector2 GetDimension(string path) {
        // Each known path prefix maps to a fixed width and height for the new texture, checked in
        // this order; any other path throws.
        if (path.StartsWith("img/character/face/")) {
            return new Vector2(216, 216);
        }
        else if (path.StartsWith("img/character/full/")) {
            return new Vector2(535, 535);
        }
        else if (path.StartsWith("img/land/")) {
            return new Vector2(1024, 709);
        }
        else if (path.StartsWith("img/sky/")) {
            return new Vector2(1024, 1733);
        }
        else if (path.StartsWith("img/unit/emphasis/")) {
            return new Vector2(256, 256);
        }
        else if (path.StartsWith("img/unit/overall/")) {
            return new Vector2(600, 480);
        }
        else if (path.StartsWith("img/lottery/visual/")) {
            return new Vector2(396, 490);
        }
        else if (path.StartsWith("img/lottery/console/")) {
            return new Vector2(368, 209);
        }
        else if (path.StartsWith("img/lottery/banner/large/")) {
            return new Vector2(396, 240);
        }
        else if (path.StartsWith("img/lottery/banner/little/")) {
            return new Vector2(396, 115);
        }
        else if (path.StartsWith("img/lottery/detail/")) {
            return new Vector2(900, 285);
        }else if (path.StartsWith("img/banner/")){
        	return new Vector2(264, 88);
        }else if(path.StartsWith("img/break/")){
        	return new Vector2(1138, 640);
        }else if(path.StartsWith("img/event/quest_visual.")){
        	return new Vector2(310, 310);
        }else if(path.StartsWith("img/event/detail.")){
        	return new Vector2(900, 570);
        }else if(path.StartsWith("img/event/title.")){
        	return new Vector2(410, 490);
        }else if(path.StartsWith("img/event/rewards_bg.")){
        	return new Vector2(316, 336);
        }else if(path.StartsWith("img/parts/quest_")){
        	return new Vector2(310, 310);
        }else if(path.StartsWith("img/parts/rewards_button.")){
        	return new Vector2(532, 67);
        }else if(path.StartsWith("img/parts/rewards_caption_")){
        	return new Vector2(316, 38);
        }
        else {
            throw new Exception("画像のサイズが不明: " + path);
        }
    }

    // 同時ダウンロード上限数
    private const int MAX_SIMULTANEOUS = 3;

    // ダウンロード情報
    static Dictionary<string, string> downloads = new Dictionary<string, string>();
    // 待機情報
    static Queue<string> waits = new Queue<string>();
    // LRU キャッシュ
    static LruCache<string, Texture2D> cache = new LruCache<string, Texture2D>(60, 20);
    static Action ix;
}
