/*
 * Drives the invoice (TaskID 1) and business-premises (TaskID 2) jobs end to end. Each test
 * inserts a row with Baza.NoviRed and runs it with Baza.Obradi, then checks both the returned row
 * and the last XML request recorded by okolina.Cis. A task_status of 2 with Opis "SUCCESS." marks
 * success, and 9 marks an error, while 0 is what a row keeps when no certificate can be loaded.
 * The Collection attribute puts these tests in one xUnit collection with ObradaTests, so they run
 * one after another and Zahtjevi.Last() is the current test's request. Tests that change
 * Settings.Default change it for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using LanlaVio.Fiskalizacija;
using LanlaVio.Properties;
using Xunit;

namespace LanlaVio.Tests
{
    /// <summary>
    /// The invoice and premises jobs through TaskProcessor, MariaDB and the CIS stand-in.
    /// </summary>
    [Collection("LanlaVio")]
    public class FiskalizacijaTests
    {
        const string F73 = "http://www.apis-it.hr/fin/2012/types/f73";
        const string Dsig = "http://www.w3.org/2000/09/xmldsig#";

        private Okolina okolina;

        public FiskalizacijaTests(Okolina okolina)
        {
            this.okolina = okolina;
        }

        private static Dictionary<string, object> Racun(string oib)
        {
            return new Dictionary<string, object>
            {
                ["TaskID"] = 1, ["BrojRacuna"] = "15", ["PoslovniProstor"] = "PP1", ["NaplatniUredaj"] = "2",
                ["OIB"] = oib, ["OibOperatera"] = "10987654321", ["DatumVrijemeIzdavanja"] = new DateTime(2026, 3, 5, 14, 7, 9),
                ["OznakaSlijednosti"] = 1, ["PDV"] = 1, ["UkupanIznos"] = 1234.5m, ["NacinPlacanja"] = 1,
                ["NazivNaknade"] = "Povratna naknada", ["IznosNaknade"] = 0.5m
            };
        }

        /// <summary>
        /// With ztv 0 the request carries no OznakaZatvaranja element, and with 1 it carries "Z",
        /// as the last two premises tests check.
        /// </summary>
        private static Dictionary<string, object> PoslovniProstor(int ztv)
        {
            return new Dictionary<string, object>
            {
                ["TaskID"] = 2, ["PoslovniProstor"] = "PP1", ["OIB"] = "12345678901", ["DatumVrijemeIzdavanja"] = DateTime.Now,
                ["Ulica"] = "Ilica", ["KB"] = "12", ["Posta"] = "10000", ["Naselje"] = "Zagreb", ["Opcina"] = "Zagreb",
                ["RV"] = "Pon-Pet 08-16", ["DatumOd"] = new DateTime(2026, 12, 15), ["ZTV"] = ztv
            };
        }

        private XmlDocument PosljednjiZahtjev()
        {
            return okolina.Cis.Zahtjevi.Last();
        }

        /// <summary>
        /// Returns the text of the first f73 element with that local name, or null when none
        /// exists, since XmlNodeList's indexer gives null past the end. That null lets a test
        /// assert an element was left out.
        /// </summary>
        private static string Element(XmlDocument zahtjev, string naziv)
        {
            XmlNode element = zahtjev.GetElementsByTagName(naziv, F73)[0];
            return element == null ? null : element.InnerText;
        }

        [Fact]
        public void RacunDobivaJirIZastitniKod()
        {
            int racunId = Baza.NoviRed(Racun("12345678901"));

            Dictionary<string, object> red = Baza.Obradi(racunId);

            Assert.Equal(2, red["task_status"]);
            Assert.Equal("SUCCESS.", red["Opis"]);
            Assert.Matches("^[0-9a-f]{32}$", (string)red["ZastitniKodIzdavatelja"]);
            Assert.Contains("\"Jir\":\"" + red["JIR"] + "\"", Baza.Log("Racun"));
            XmlDocument zahtjev = PosljednjiZahtjev();
            Assert.Equal(Element(zahtjev, "IdPoruke"), red["IdentifikatorPoruke"]);
            Assert.IsType<DateTime>(red["VrijemeSlanja"]);
            Assert.IsType<DateTime>(red["VrijemeObrade"]);
            Assert.Equal("1234.50", Element(zahtjev, "IznosUkupno"));
            Assert.Equal("Povratna naknada", Element(zahtjev, "NazivN"));
            Assert.Equal("0.50", Element(zahtjev, "IznosN"));
            Assert.Equal("05.03.2026T14:07:09", Element(zahtjev, "DatVrijeme"));
            // Pins the certificate serial number in the signature's KeyInfo to a fixed value, so a
            // request signed with a different certificate fails here.
            Assert.Equal("5503801631392033135", zahtjev.GetElementsByTagName("X509SerialNumber", Dsig)[0].InnerText);
        }

        [Fact]
        public void PoslovniProstorSeRegistrira()
        {
            int racunId = Baza.NoviRed(PoslovniProstor(0));

            Dictionary<string, object> red = Baza.Obradi(racunId);

            Assert.Equal(2, red["task_status"]);
            Assert.Equal("SUCCESS.", red["Opis"]);
            XmlDocument zahtjev = PosljednjiZahtjev();
            Assert.Equal(Element(zahtjev, "IdPoruke"), red["IdentifikatorPoruke"]);
            Assert.Equal("Ilica", Element(zahtjev, "Ulica"));
            Assert.Equal("12", Element(zahtjev, "KucniBroj"));
            Assert.Equal("10000", Element(zahtjev, "BrojPoste"));
            Assert.Equal("Zagreb", Element(zahtjev, "Naselje"));
            Assert.Equal("Pon-Pet 08-16", Element(zahtjev, "RadnoVrijeme"));
            // For ztv 0 the element must be absent rather than empty, since Element gives null
            // only when no such element exists.
            Assert.Null(Element(zahtjev, "OznakaZatvaranja"));
            Assert.Equal("5503801631392033135", zahtjev.GetElementsByTagName("X509SerialNumber", Dsig)[0].InnerText);
            // Some single log line must carry both a null Greske and this message's id, tying the
            // logged answer to this request.
            Assert.Contains(Baza.Log("Poslovnica").Split('\n'), linija => linija.Contains("\"Greske\":null") && linija.Contains((string)red["IdentifikatorPoruke"]));
        }

        [Fact]
        public void ZatvaranjePoslovnogProstoraSaljeOznakuZ()
        {
            int racunId = Baza.NoviRed(PoslovniProstor(1));

            Assert.Equal(2, Baza.Obradi(racunId)["task_status"]);
            Assert.Equal("Z", Element(PosljednjiZahtjev(), "OznakaZatvaranja"));
        }

        [Fact]
        public void GreskaCisaSeZapisujeURed()
        {
            int racunId = Baza.NoviRed(Racun("1234567890"));

            Dictionary<string, object> red = Baza.Obradi(racunId);

            Assert.Equal(9, red["task_status"]);
            Assert.StartsWith("ERROR: s001; Msg: ", (string)red["Opis"]);
        }

        [Fact]
        public void RacunBezOznakeSlijednostiSeOznacavaKaoGreska()
        {
            Dictionary<string, object> racun = Racun("12345678901");
            // Without OznakaSlijednosti the row ends with status 9 and the signing error text, yet
            // still gets a 32-hex-digit ZastitniKodIzdavatelja, so the code is stored even when
            // the request fails.
            racun.Remove("OznakaSlijednosti");
            int racunId = Baza.NoviRed(racun);

            Dictionary<string, object> red = Baza.Obradi(racunId);

            Assert.Equal(9, red["task_status"]);
            Assert.Equal("ERROR: Greska kod potpisivanja racuna - provjeriti log.", red["Opis"]);
            Assert.Matches("^[0-9a-f]{32}$", (string)red["ZastitniKodIzdavatelja"]);
        }

        [Fact]
        public void BezCertifikataRacunOstajeNaCekanju()
        {
            string certifikat = Settings.Default.CertificatPath;
            // Settings.Default is process-wide, so the real path is put back in finally even when
            // an assertion fails; otherwise later tests in the collection would run without a
            // certificate.
            Settings.Default.CertificatPath = "/nema/certifikata.pfx";
            try
            {
                int racunId = Baza.NoviRed(Racun("12345678901"));

                Dictionary<string, object> red = Baza.Obradi(racunId, 2);

                Assert.Equal(0, red["task_status"]);
                Assert.Contains("EXCEPTION: ", Baza.Log("LanlaVio"));
                // The log must show the password field masked as ***.
                Assert.Contains("CertificatePass: ***", Baza.Log("LanlaVio"));
            }
            finally
            {
                Settings.Default.CertificatPath = certifikat;
            }
        }

        [Fact]
        public void ZastitniKodJeMd5PotpisaOpenSsla()
        {
            FiskalConnector connector = new FiskalConnector(new X509Certificate2(Settings.Default.CertificatPath, Settings.Default.CertificatePassword), new Uri(Settings.Default.FiskalURL));

            string zki = connector.GetZastitniKod("12345678901", "05.03.2026T14:07:09", "15", "PP1", "2", "1234.50");

            // The expected code is built independently: openssl signs the concatenated fields with
            // SHA-1 using key.pem from the certificate's folder, and the MD5 of those signature
            // bytes, as 32 lowercase hex digits, must equal GetZastitniKod's result. With an RSA
            // key openssl's default padding gives the same signature for the same input, which
            // makes the exact comparison possible.
            ProcessStartInfo openssl = new ProcessStartInfo("openssl", "dgst -sha1 -sign \"" + Path.Combine(Path.GetDirectoryName(Settings.Default.CertificatPath), "key.pem") + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            MemoryStream potpis = new MemoryStream();
            using (Process proces = Process.Start(openssl))
            {
                proces.StandardInput.Write("12345678901" + "05.03.2026T14:07:09" + "15" + "PP1" + "2" + "1234.50");
                // Closing stdin ends the input so openssl signs and writes out the signature, and
                // reading stdout before WaitForExit keeps the process from blocking on a full
                // pipe.
                proces.StandardInput.Close();
                proces.StandardOutput.BaseStream.CopyTo(potpis);
                proces.WaitForExit();
            }
            string ocekivani = string.Concat(MD5.Create().ComputeHash(potpis.ToArray()).Select(b => b.ToString("x2")));
            Assert.Equal(ocekivani, zki);
        }

        [Fact]
        public void LoggerPiseDatotekuPoModulu()
        {
            // A new Guid-named folder under the temp path, so no log file from an earlier run
            // shares it.
            Settings.Default.LogPath = Path.Combine(Path.GetTempPath(), "lanlavio-" + Guid.NewGuid());

            Static.LogToFile("poruka servisa");
            // The message goes to the LanlaVio log and the request dump to the Racun log, one file
            // per module.
            Static.DumpRacunZahtjevToFile(new RacunZahtjev() { Id = "zahtjevZaLog" });

            Assert.Contains("poruka servisa", Baza.Log("LanlaVio"));
            Assert.Contains("zahtjevZaLog", Baza.Log("Racun"));
        }
    }
}
