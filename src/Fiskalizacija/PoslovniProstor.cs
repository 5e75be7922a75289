/*
 * Builds a PoslovniProstorZahtjev from plain values at construction and exposes it read-only
 * through Zahtjev, which FiskalConnector.RegistracijaPoslovnogProstora signs and sends. The two
 * constructors differ only in what goes into AdresniPodatak.Item: an AdresaType or a string. Dates
 * are written as text in fixed day-first formats.
 */
using System;

namespace LanlaVio.Fiskalizacija
{
    public class PoslovniProstor
    {
        private PoslovniProstorZahtjev zahtjev;

        public PoslovniProstorZahtjev Zahtjev
        {
            get { return zahtjev; }
        }

        public PoslovniProstor(string oib, string oznakaPoslovnogProstora, AdresaType adresa, string radnoVrijeme,
            DateTime datumPocetkaPrimjene, bool zatvaranjeProstora, string specificnaNamjena,
            DateTime vrijemeSlanja)
        {
            // Each instance gets a new GUID as message id, so resending the same instance repeats
            // its id. DatumVrijeme uses a literal T and 24-hour time, and DatumPocetkaPrimjene
            // keeps only the date. Id must equal the "#poslovniProstorId" reference URI in
            // FiskalConnector.PrepareForSending, or signing finds no element to sign.
            zahtjev = new PoslovniProstorZahtjev
            {
                Zaglavlje = new ZaglavljeType
                {
                    DatumVrijeme = vrijemeSlanja.ToString("dd.MM.yyyyTHH:mm:ss"),
                    IdPoruke = Guid.NewGuid().ToString(),
                },
                PoslovniProstor = new PoslovniProstorType
                {
                    Oib = oib,
                    OznPoslProstora = oznakaPoslovnogProstora,
                    AdresniPodatak = new AdresniPodatakType
                    {
                        Item = adresa,
                    },
                    RadnoVrijeme = radnoVrijeme,
                    SpecNamj = specificnaNamjena,
                    DatumPocetkaPrimjene = datumPocetkaPrimjene.ToString("dd.MM.yyyy")
                },
                Id = "poslovniProstorId"
            };

            // The closing mark is set, and marked as specified so that it is serialized, only when
            // closing. Otherwise OznakaZatvaranja is left out of the request.
            if (zatvaranjeProstora)
            {
                zahtjev.PoslovniProstor.OznakaZatvaranja = OznakaZatvaranjaType.Z;
                zahtjev.PoslovniProstor.OznakaZatvaranjaSpecified = true;
            }
        }

        /// <summary>
        /// Same as the constructor above, but Item gets the string opisPoslovnogProstora.
        /// </summary>
        public PoslovniProstor(string oib, string oznakaPoslovnogProstora, string opisPoslovnogProstora, string radnoVrijeme,
            DateTime datumPocetkaPrimjene, bool zatvaranjeProstora, string specificnaNamjena,
            DateTime vrijemeSlanja)
        {
            zahtjev = new PoslovniProstorZahtjev
            {
                Zaglavlje = new ZaglavljeType
                {
                    DatumVrijeme = vrijemeSlanja.ToString("dd.MM.yyyyTHH:mm:ss"),
                    IdPoruke = Guid.NewGuid().ToString(),
                },
                PoslovniProstor = new PoslovniProstorType
                {
                    Oib = oib,
                    OznPoslProstora = oznakaPoslovnogProstora,
                    AdresniPodatak = new AdresniPodatakType
                    {
                        Item = opisPoslovnogProstora,
                    },
                    RadnoVrijeme = radnoVrijeme,
                    SpecNamj = specificnaNamjena,
                    DatumPocetkaPrimjene = datumPocetkaPrimjene.ToString("dd.MM.yyyy")
                },
                Id = "poslovniProstorId"
            };

            // Same closing rule as in the first constructor.
            if (zatvaranjeProstora)
            {
                zahtjev.PoslovniProstor.OznakaZatvaranja = OznakaZatvaranjaType.Z;
                zahtjev.PoslovniProstor.OznakaZatvaranjaSpecified = true;
            }
        }
    }
}
