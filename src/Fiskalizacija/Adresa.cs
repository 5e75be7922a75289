namespace LanlaVio.Fiskalizacija
{
    /// <summary>
    /// Declares no members of its own.
    /// </summary>
    public class Adresa
    {
    }
}
