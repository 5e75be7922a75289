// Stand-in for the Tax Administration's CIS fiscalization service (FiskalizacijaService), for local
// runs and tests only. It serves plain HTTP on 127.0.0.1, checks each request's XML signature and
// its OIB fields, and answers in the form of CIS's f73 messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace CisStub
{
    public class CisServer
    {
        const string F73 = "http://www.apis-it.hr/fin/2012/types/f73";
        const string SoapEnv = "http://schemas.xmlsoap.org/soap/envelope/";

        private HttpListener listener = new HttpListener();

        /// <summary>
        /// Every request received, in order, as it arrived.
        /// </summary>
        public List<XmlDocument> Zahtjevi = new List<XmlDocument>();

        public CisServer(string url)
        {
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(Primi, null);
        }

        private void Primi(IAsyncResult rezultat)
        {
            if (!listener.IsListening)
                return;
            HttpListenerContext context = listener.EndGetContext(rezultat);
            listener.BeginGetContext(Primi, null);
            try
            {
                Odgovori(context);
            }
            catch (Exception ex)
            {
                Console.WriteLine("CIS stand-in: " + ex.Message);
            }
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Odgovori(HttpListenerContext context)
        {
            XmlDocument dokument = new XmlDocument() { PreserveWhitespace = true };
            dokument.Load(context.Request.InputStream);
            lock (Zahtjevi)
            {
                Zahtjevi.Add(dokument);
            }

            byte[] odgovor = Encoding.UTF8.GetBytes(Obradi(dokument));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(odgovor, 0, odgovor.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Checks the request in the SOAP body and builds the answer: xxxZahtjev gets xxxOdgovor with
        /// the request's IdPoruke, and an invoice gets a new Jir unless there are errors.
        /// </summary>
        private static string Obradi(XmlDocument dokument)
        {
            XmlElement zahtjev = (XmlElement)dokument.GetElementsByTagName("Body", SoapEnv)[0].FirstChild;
            List<string[]> greske = new List<string[]>();

            if (!PotpisIspravan(dokument, (XmlElement)zahtjev.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]))
                greske.Add(new[] { "s004", "Neispravan digitalni potpis." });
            // Only Oib and OibOper are checked here, while CIS validates the whole message against
            // its schema, so other schema errors that CIS answers with s001 still get a Jir from
            // this stub.
            foreach (string polje in new[] { "Oib", "OibOper" })
                foreach (XmlElement element in zahtjev.GetElementsByTagName(polje, F73))
                    if (!Regex.IsMatch(element.InnerText, @"^\d{11}$"))
                        greske.Add(new[] { "s001", "Vrijednost elementa " + polje + " nije u skladu sa shemom: " + element.InnerText });

            string naziv = zahtjev.LocalName.Replace("Zahtjev", "Odgovor");
            string idPoruke = zahtjev.GetElementsByTagName("IdPoruke", F73)[0].InnerText;
            string jir = (greske.Count == 0 && naziv == "RacunOdgovor") ? Guid.NewGuid().ToString() : null;
            Console.WriteLine("CIS stand-in: " + zahtjev.LocalName + " " + idPoruke + " -> " + (jir ?? string.Join(", ", greske.Select(g => g[0]))));

            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings() { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", SoapEnv);
                w.WriteStartElement("soap", "Body", SoapEnv);
                w.WriteStartElement("tns", naziv, F73);
                w.WriteStartElement("Zaglavlje", F73);
                w.WriteElementString("IdPoruke", F73, idPoruke);
                w.WriteElementString("DatumVrijeme", F73, DateTime.Now.ToString("dd.MM.yyyyTHH:mm:ss"));
                w.WriteEndElement();
                if (jir != null)
                    w.WriteElementString("Jir", F73, jir);
                if (greske.Count > 0)
                {
                    w.WriteStartElement("Greske", F73);
                    foreach (string[] greska in greske)
                    {
                        w.WriteStartElement("Greska", F73);
                        w.WriteElementString("SifraGreske", F73, greska[0]);
                        w.WriteElementString("PorukaGreske", F73, greska[1]);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Checks the enveloped signature against the certificate that its KeyInfo carries.
        /// </summary>
        private static bool PotpisIspravan(XmlDocument dokument, XmlElement potpis)
        {
            if (potpis == null)
                return false;
            try
            {
                SignedXml signedXml = new SignedXml(dokument);
                signedXml.LoadXml(potpis);
                X509Certificate2 certifikat = signedXml.KeyInfo.OfType<KeyInfoX509Data>()
                    .SelectMany(data => data.Certificates.Cast<X509Certificate2>()).FirstOrDefault();
                // Passing true checks only the signature, not the certificate's chain or validity,
                // so any certificate carried in KeyInfo is accepted, while CIS also rejects
                // certificates not issued for fiscalization.
                return certifikat != null && signedXml.CheckSignature(certifikat, true);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
