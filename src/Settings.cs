namespace LanlaVio
{
    internal sealed partial class settings
    {
        /// <summary>
        /// Used by the synchronized Default instance created in the generated part.
        /// </summary>
        public settings()
        {
        }
    }
}
