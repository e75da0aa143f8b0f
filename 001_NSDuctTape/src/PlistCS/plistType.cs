namespace PlistCS
{
    /// <summary>
    /// The type of Plist file
    /// </summary>
    public enum plistType
    {
        /// <summary>
        /// automatic file type detection
        /// </summary>
        Auto,
        /// <summary>
        /// binary plist file
        /// </summary>
        Binary,
        /// <summary>
        /// xml plist file
        /// </summary>
        Xml
    }
}
