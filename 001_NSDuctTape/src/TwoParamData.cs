/// <summary>
/// Base for server data keyed by two values. Its cache key is "Type/key1/key2". It passes false to
/// the base constructor and starts the download only after both keys are stored, because DataName
/// needs them.
/// </summary>
public abstract class TwoParamData<T1, T2> : ServerData
{
    protected T1 key1;
    protected T2 key2;

    protected TwoParamData(T1 key1, T2 key2, bool download = true) : base(false)
    {
        this.key1 = key1;
        this.key2 = key2;
        if (download) StartDownload();
    }

    protected override string DataName
    {
        get { return string.Format("{0}/{1}/{2}", GetType().ToString(), key1, key2); }
    }
}
