using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Schema;

namespace LanlaVio
{
    namespace Fiskalizacija
    {
        // http://www.apis-it.hr/fin/2012/types/f73/Zaglavlje
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class ZaglavljeType
        {
            private string idPorukeField;

            private string datumVrijemeField;

            public string IdPoruke
            {
                get
                {
                    return this.idPorukeField;
                }
                set
                {
                    this.idPorukeField = value;
                }
            }

            public string DatumVrijeme
            {
                get
                {
                    return this.datumVrijemeField;
                }
                set
                {
                    this.datumVrijemeField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/ZaglavljeOdgovor
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class ZaglavljeOdgovorType
        {
            private string idPorukeField;

            private string datumVrijemeField;

            public string IdPoruke
            {
                get
                {
                    return this.idPorukeField;
                }
                set
                {
                    this.idPorukeField = value;
                }
            }

            public string DatumVrijeme
            {
                get
                {
                    return this.datumVrijemeField;
                }
                set
                {
                    this.datumVrijemeField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/PoslovniProstor
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class PoslovniProstorType
        {
            private string oibField;

            private string oznPoslProstoraField;

            private AdresniPodatakType adresniPodatakField;

            private string radnoVrijemeField;

            private string datumPocetkaPrimjeneField;

            private OznakaZatvaranjaType oznakaZatvaranjaField;

            private bool oznakaZatvaranjaFieldSpecified;

            private string specNamjField;

            public string Oib
            {
                get
                {
                    return this.oibField;
                }
                set
                {
                    this.oibField = value;
                }
            }

            public string OznPoslProstora
            {
                get
                {
                    return this.oznPoslProstoraField;
                }
                set
                {
                    this.oznPoslProstoraField = value;
                }
            }

            public AdresniPodatakType AdresniPodatak
            {
                get
                {
                    return this.adresniPodatakField;
                }
                set
                {
                    this.adresniPodatakField = value;
                }
            }

            public string RadnoVrijeme
            {
                get
                {
                    return this.radnoVrijemeField;
                }
                set
                {
                    this.radnoVrijemeField = value;
                }
            }

            public string DatumPocetkaPrimjene
            {
                get
                {
                    return this.datumPocetkaPrimjeneField;
                }
                set
                {
                    this.datumPocetkaPrimjeneField = value;
                }
            }

            public OznakaZatvaranjaType OznakaZatvaranja
            {
                get
                {
                    return this.oznakaZatvaranjaField;
                }
                set
                {
                    this.oznakaZatvaranjaField = value;
                }
            }

            [XmlIgnore()]
            public bool OznakaZatvaranjaSpecified
            {
                get
                {
                    return this.oznakaZatvaranjaFieldSpecified;
                }
                set
                {
                    this.oznakaZatvaranjaFieldSpecified = value;
                }
            }

            public string SpecNamj
            {
                get
                {
                    return this.specNamjField;
                }
                set
                {
                    this.specNamjField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/AdresniPodatak
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class AdresniPodatakType
        {
            private object itemField;

            [XmlElement("OstaliTipoviPP", typeof(string))]
            [XmlElement("Adresa", typeof(AdresaType))]
            public object Item
            {
                get
                {
                    return this.itemField;
                }
                set
                {
                    this.itemField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/Greska
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class GreskaType
        {
            private string sifraGreskeField;
            private string porukaGreskeField;

            public string SifraGreske
            {
                get
                {
                    return this.sifraGreskeField;
                }
                set
                {
                    this.sifraGreskeField = value;
                }
            }

            public string PorukaGreske
            {
                get
                {
                    return this.porukaGreskeField;
                }
                set
                {
                    this.porukaGreskeField = value;
                }
            }
        }
    }
}
