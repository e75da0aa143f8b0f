public abstract class OneParamData<T> : ServerData
{
    protected T key;

    /// <summary>
    /// base(false) delays the fetch until the key is stored, because DataName and the request
    /// depend on it.
    /// </summary>
    protected OneParamData(T key, bool download = true) : base(false)
    {
        this.key = key;
        if (download) StartDownload();
    }

    protected override string DataName
    {
        get { return string.Format("{0}/{1}", GetType().ToString(), key); }
    }
}
