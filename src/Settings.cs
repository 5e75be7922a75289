/*
 * Supplies the empty public constructor for the partial Settings class.
 */
namespace LanlaVio.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
        }
    }
}
