/*
 * Wraps one RacunOdgovor, set once in the constructor and exposed read-only; it may hold null.
 */
namespace LanlaVio.Fiskalizacija
{
    public class FiskalConnectorRacunOdgovor
    {
        private RacunOdgovor _racunOdgovor;

        public RacunOdgovor RacunOdgovor
        {
            get { return _racunOdgovor; }
        }

        public FiskalConnectorRacunOdgovor(RacunOdgovor racunOdgovor)
        {
            _racunOdgovor = racunOdgovor;
        }
    }
}
