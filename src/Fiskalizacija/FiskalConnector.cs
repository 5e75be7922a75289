/*
 * Signs XML requests with the X509 certificate given at construction, wraps them in a SOAP
 * envelope and posts them to the configured URL. Each public request method follows the same path.
 * It serializes the object with XmlSerializer, then computes an enveloped XML signature over the
 * element whose Id matches a fixed reference URI. It rebuilds the document as a SOAP body, posts
 * it, and deserializes the element inside soap:Body into the matching answer type. Requests and
 * answers are logged as JSON through Static. GetZastitniKod stands apart and needs only the
 * certificate's private key.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LanlaVio.Fiskalizacija
{
    /// <summary>
    /// Holds only the certificate and URL, both set once in the constructor, so one instance can
    /// serve several calls; each send still replaces a process-wide certificate callback.
    /// </summary>
    public class FiskalConnector
    {
        private Uri _serviceUrl;
        private X509Certificate2 _certificate;

        public FiskalConnector(X509Certificate2 certificate, Uri serviceUrl)
        {
            // Both arguments are checked here, so later methods use the fields without null
            // checks.
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate", "Certificate can not be null");
            }
            if (serviceUrl == null)
            {
                throw new ArgumentNullException("serviceUrl", "ServiceUrl can not be null");
            }

            _certificate = certificate;
            _serviceUrl = serviceUrl;
        }

        /// <summary>
        /// Returns null when the request could not be signed or no response document came back;
        /// PrepareForSending or SendDocument logs the cause. The request is written to the "Racun"
        /// log before it is signed.
        /// </summary>
        public FiskalConnectorRacunOdgovor PotpisiRacun(RacunZahtjev racun)
        {
            // Must equal the "#racunId" reference URI in PrepareForSending(RacunZahtjev). If they
            // differ, or the request can't be serialized, signing fails, PrepareForSending returns
            // null and nothing is sent.
            racun.Id = "racunId";
            Static.DumpRacunZahtjevToFile(racun);
            // SendDocument throws on a null document, so a failed signing is caught by this null
            // check and nothing is posted.
            var signedDoc = PrepareForSending(racun);
            var result = signedDoc != null ? SendDocument(signedDoc) : null;

            if (result != null)
            {
                RacunOdgovor odgovor = DeserializeRacunResponse(result);

                FiskalConnectorRacunOdgovor retVal = new FiskalConnectorRacunOdgovor(odgovor);
                // The dump clears Signature on the same object that retVal holds, so callers get
                // the answer without its signature.
                Static.DumpRacunOdgovorToFile(odgovor);
                return retVal;
            }

            return null;
        }

        /// <summary>
        /// Signing errors are not caught on this path. The answer is written to the "Poslovnica" log.
        /// </summary>
        public PoslovniProstorOdgovor RegistracijaPoslovnogProstora(PoslovniProstor prostor)
        {
            PoslovniProstorZahtjev zahtjev = prostor.Zahtjev;
            Static.DumpPoslovniProstorZahtjevToFile(zahtjev);
            // prostor.Zahtjev is a PoslovniProstorZahtjev, so this picks the overload that signs
            // "#poslovniProstorId", the Id that PoslovniProstor sets.
            var signedDoc = PrepareForSending(prostor.Zahtjev);
            // No null check is needed before sending, because this PrepareForSending overload
            // either returns a document or throws.
            var result = SendDocument(signedDoc);

            if (result != null)
            {
                PoslovniProstorOdgovor odgovor = DeserializePoslovniProstorResponse(result);
                // As with the invoice answer, the dump clears Signature on the object returned
                // below.
                Static.DumpPoslovniProstorOdgovorToFile(odgovor);
                return odgovor;
            }

            return null;
        }

        public string GetZastitniKod(string oib, string datumIzdavanja, string brojRacuna, string oznakaPoslovnogProstora,
            string brojBlagajne, string iznosRacuna)
        {
            // Fields are joined without separators in this fixed order; any change in order or in
            // any field's text gives a different signature and a different code.
            string tekstZaPotpis = oib + datumIzdavanja + brojRacuna + oznakaPoslovnogProstora + brojBlagajne + iznosRacuna;

            // ASCII encoding turns every non-ASCII character into '?', so such characters are
            // signed as '?'.
            byte[] podatci = System.Text.Encoding.ASCII.GetBytes(tekstZaPotpis);
            // Requires a certificate whose private key is exposed as RSACryptoServiceProvider;
            // with no private key or another key type, this cast or SignData throws.
            RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)_certificate.PrivateKey;
            // RSACryptoServiceProvider.SignData gives a PKCS#1 v1.5 signature over the SHA-1 hash
            // of the bytes.
            byte[] potpis = rsa.SignData(podatci, new SHA1CryptoServiceProvider());
            MD5 md5 = MD5.Create();

            StringBuilder sb = new StringBuilder();

            // The MD5 of the signature is 16 bytes, written below as 32 lowercase hex characters;
            // for example, a byte 0x0A becomes "0a".
            byte[] zkod = md5.ComputeHash(potpis);

            for (int i = 0; i < zkod.Length; i++)
            {
                sb.Append(zkod[i].ToString("x2"));
            }

            return sb.ToString();
        }

        #region Methods

        /// <summary>
        /// Any exception from serialization, the key cast or signing reaches the caller.
        /// </summary>
        private XmlDocument PrepareForSending(PoslovniProstorZahtjev poslovniProstor)
        {
            XmlDocument xmlDokument = this.SerializeToXmlDocument(poslovniProstor);
            SignedXml signedXml = new SignedXml(xmlDokument);
            signedXml.SigningKey = (RSACryptoServiceProvider)_certificate.PrivateKey;
            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/2001/10/xml-exc-c14n#";
            // The reference starts with an empty URI and is pointed below at the element whose Id
            // attribute is poslovniProstorId; the enveloped transform keeps the signature element
            // itself out of the digest.
            Reference reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
            reference.AddTransform(new XmlDsigExcC14NTransform(false));
            reference.Uri = "#poslovniProstorId";
            signedXml.AddReference(reference);
            KeyInfo keyInfo = new KeyInfo();
            KeyInfoX509Data keyInfoData = new KeyInfoX509Data();
            // KeyInfo carries the full certificate as well as its issuer name and serial number.
            keyInfoData.AddCertificate(_certificate);
            // AddIssuerSerial takes the serial in hex digits, as GetSerialNumberString gives it, and
            // writes it in decimal.
            keyInfoData.AddIssuerSerial(_certificate.Issuer, _certificate.GetSerialNumberString());
            keyInfo.AddClause(keyInfoData);
            signedXml.KeyInfo = keyInfo;
            // The signature must be computed and appended before AddEnvelope, which rebuilds the
            // document from text; the Signature element ends up as the last child of the request
            // root.
            signedXml.ComputeSignature();
            XmlElement signature = signedXml.GetXml();
            xmlDokument.DocumentElement.AppendChild(signature);
            AddEnvelope(ref xmlDokument);
            return xmlDokument;
        }

        /// <summary>
        /// Same steps as the other overload, but it references "#racunId" and turns any exception
        /// into a log line and a null result.
        /// </summary>
        private XmlDocument PrepareForSending(RacunZahtjev racun)
        {
            try
            {
                XmlDocument xmlDokument = this.SerializeToXmlDocument(racun);
                SignedXml signedXml = new SignedXml(xmlDokument);
                signedXml.SigningKey = (RSACryptoServiceProvider)_certificate.PrivateKey;
                signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/2001/10/xml-exc-c14n#";
                Reference reference = new Reference("");
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
                reference.AddTransform(new XmlDsigExcC14NTransform(false));
                reference.Uri = "#racunId";
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                KeyInfoX509Data keyInfoData = new KeyInfoX509Data();
                keyInfoData.AddCertificate(_certificate);
                keyInfoData.AddIssuerSerial(_certificate.Issuer, _certificate.GetSerialNumberString());
                keyInfo.AddClause(keyInfoData);
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                XmlElement signature = signedXml.GetXml();
                xmlDokument.DocumentElement.AppendChild(signature);
                AddEnvelope(ref xmlDokument);
                return xmlDokument;
            }
            catch (Exception ex)
            {
                Static.LogToFile("EXCEPTION (PrepareRacunForSending): " + ex.Message + "\n" + ex.StackTrace);
                return null;
            }
        }

        private XmlDocument SendDocument(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            HttpWebRequest request = null;

            // Replaces a process-wide callback on every send; from then on, every HTTPS request in
            // the process accepts a server certificate only when no SSL policy errors are
            // reported.
            ServicePointManager.ServerCertificateValidationCallback =
            delegate (object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            };

            try
            {
                // WebRequest.Create gives an HttpWebRequest for http and https URLs; for other
                // schemes the 'as' cast yields null and the method returns null at the end.
                request = WebRequest.Create(_serviceUrl) as HttpWebRequest;
            }
            catch (Exception ex)
            {
                Static.LogToFile("EXCEPTION (WebRequest.Create): " + ex.Message + "\n" + ex.StackTrace);
                return null;
            }

            if (request != null)
            {
                request.ContentType = "text/xml";
                request.Method = "POST";
                // No proxy is used, and the connection is not kept open after this request.
                request.Proxy = null;
                request.KeepAlive = false;

                // ContentLength is the UTF-8 byte count, not the string length; for example, 'č'
                // counts as two bytes.
                byte[] bytes = Encoding.UTF8.GetBytes(doc.InnerXml);
                request.ProtocolVersion = HttpVersion.Version11;
                request.ContentLength = bytes.Length;

                try
                {
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception ex)
                {
                    Static.LogToFile("EXCEPTION (GetRequestStream): " + ex.Message + "\n" + ex.StackTrace);
                    return null;
                }

                HttpWebResponse response = null;

                // A non-success HTTP status makes GetResponse throw WebException, so a SOAP fault
                // sent with status 500 is logged here and the method returns null.
                try
                {
                    response = request.GetResponse() as HttpWebResponse;
                }
                catch (Exception ex)
                {
                    Static.LogToFile("EXCEPTION (GetResponse): " + ex.Message + "\n" + ex.StackTrace);
                    return null;
                }

                if (response != null)
                {
                    Stream responseStream = null;

                    try
                    {
                        responseStream = response.GetResponseStream();
                    }
                    catch (Exception ex)
                    {
                        Static.LogToFile("EXCEPTION (GetResponseStream): " + ex.Message + "\n" + ex.StackTrace);
                        return null;
                    }

                    if (responseStream != null)
                    {
                        Encoding encodingUtf8 = System.Text.Encoding.GetEncoding("utf-8");
                        using (BufferedStream bufferedStream = new BufferedStream(responseStream))
                        {
                            using (StreamReader reader = new StreamReader(responseStream, encodingUtf8))
                            {
                                XmlDocument responseDoc = new XmlDocument();
                                // Loading is not inside a try, so an answer that is not
                                // well-formed XML throws to the caller.
                                responseDoc.Load(reader);
                                response.Close();
                                responseStream.Close();
                                return responseDoc;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private XmlDocument SerializeToXmlDocument(object input)
        {
            // The serializer is built for the runtime type, so each request class maps through its
            // own XML attributes.
            XmlSerializer serializer = new XmlSerializer(input.GetType());
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // Registering these prefixes makes the serializer write "tns:"; the string
            // replacements in AddEnvelope match on that prefix.
            namespaces.Add("tns", "http://www.apis-it.hr/fin/2012/types/f73");
            namespaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlDocument xmlDoc = null;

            using (MemoryStream ms = new MemoryStream())
            {
                serializer.Serialize(ms, input, namespaces);
                ms.Position = 0;
                XmlReaderSettings settings = new XmlReaderSettings();
                // Whitespace-only text between elements is dropped here and not kept by the
                // document, so it is neither signed nor sent.
                settings.IgnoreWhitespace = true;
                using (XmlReader reader = XmlReader.Create(ms, settings))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.PreserveWhitespace = false;
                    xmlDoc.Load(reader);
                }
            }

            return xmlDoc;
        }

        private RacunOdgovor DeserializeRacunResponse(XmlDocument response)
        {
            RacunOdgovor rez = null;

            // GetElementsByTagName matches the qualified name, so only a body written with the
            // "soap" prefix is found; any other prefix returns null.
            XmlNode body = response.GetElementsByTagName("soap:Body").Item(0);

            if (body == null)
            {
                return null;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(RacunOdgovor));
            // The body's content must start with the RacunOdgovor element; XmlSerializer errors
            // are not caught here.
            using (TextReader reader = new StringReader(body.InnerXml))
            {
                rez = serializer.Deserialize(reader) as RacunOdgovor;
            }
            return rez;
        }

        /// <summary>
        /// Same steps as DeserializeRacunResponse, deserializing into PoslovniProstorOdgovor.
        /// </summary>
        private PoslovniProstorOdgovor DeserializePoslovniProstorResponse(XmlDocument response)
        {
            PoslovniProstorOdgovor rez = null;

            XmlNode body = response.GetElementsByTagName("soap:Body").Item(0);

            if (body == null)
            {
                return null;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(PoslovniProstorOdgovor));
            using (TextReader reader = new StringReader(body.InnerXml))
            {
                rez = serializer.Deserialize(reader) as PoslovniProstorOdgovor;
            }
            return rez;
        }

        /// <summary>
        /// Rewrites the document in place as text: a SOAP Envelope and Body around a copy of the
        /// root's tag, its attributes and its inner XML, reloaded into the same XmlDocument. A null
        /// document, empty content or missing root leaves the document unchanged.
        /// </summary>
        private void AddEnvelope(ref XmlDocument dokument)
        {
            if (dokument != null && !string.IsNullOrEmpty(dokument.InnerXml) && (dokument.DocumentElement != null))
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchemainstance\">");
                sb.Append("<soapenv:Body>");

                sb.Append(string.Format("<{0}", dokument.DocumentElement.Name));

                // Namespace declarations on the root are in Attributes, so they are copied along
                // with the other attributes.
                for (int i = 0; i < dokument.DocumentElement.Attributes.Count; i++)
                {
                    sb.Append(string.Format(" {0}=\"{1}\"", dokument.DocumentElement.Attributes[i].Name, dokument.DocumentElement.Attributes[i].Value));
                }

                sb.Append(">");

                sb.Append(dokument.DocumentElement.InnerXml);

                sb.Append(string.Format("</{0}>", dokument.DocumentElement.Name));

                sb.Append("</soapenv:Body>");
                sb.Append("</soapenv:Envelope>");

                string envelope = sb.ToString();
                // Strips the tns declaration from these two opening tags only when written exactly
                // like this; tags with extra attributes or other spacing keep it, and the prefix
                // must then be declared by an enclosing element.
                envelope = envelope.Replace("<tns:Zaglavlje xmlns:tns=\"http://www.apis-it.hr/fin/2012/types/f73\">", "<tns:Zaglavlje>");
                envelope = envelope.Replace("<tns:Racun xmlns:tns=\"http://www.apis-it.hr/fin/2012/types/f73\">", "<tns:Racun>");

                // LoadXml throws XmlException if the rebuilt text is not well-formed.
                dokument.LoadXml(envelope);
            }
        }

        #endregion Methods
    }
}
