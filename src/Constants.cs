namespace LanlaVio
{
    /// <summary>
    /// Setting values and markers that are not stored task values. Every SQLConnectionType value
    /// not listed here, such as the default 3, selects OLE DB.
    /// </summary>
    public static class Constants
    {
        public enum SQLConnectionType
        {
            MySQL = 1,
            MSAccess2007 = 2
        }

        /// <summary>
        /// Kept apart from the stored 0 (N) and 1 (P) for a row whose OznakaSlijednosti is null.
        /// </summary>
        public enum OznakaSlijednosti
        {
            Unknown = -1
        }
    }
}
