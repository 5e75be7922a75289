using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.CodeDom.Compiler;
using System.Diagnostics;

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

        // http://www.apis-it.hr/fin/2012/types/f73/RacunZahtjev
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true, Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [XmlRoot(Namespace = "http://www.apis-it.hr/fin/2012/types/f73", IsNullable = false)]
        [Serializable()]
        public class RacunZahtjev
        {
            private ZaglavljeType zaglavljeField;

            private RacunType racunField;

            private string idField;

            public ZaglavljeType Zaglavlje
            {
                get
                {
                    return this.zaglavljeField;
                }
                set
                {
                    this.zaglavljeField = value;
                }
            }

            public RacunType Racun
            {
                get
                {
                    return this.racunField;
                }
                set
                {
                    this.racunField = value;
                }
            }

            [XmlAttribute()]
            public string Id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/RacunOdgovor
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true, Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [XmlRoot(Namespace = "http://www.apis-it.hr/fin/2012/types/f73", IsNullable = false)]
        [Serializable()]
        public class RacunOdgovor
        {
            private ZaglavljeType zaglavljeField;

            private string jirField;

            private GreskaType[] greskeField;

            private XmlElement signatureField;

            private string idField;

            public ZaglavljeType Zaglavlje
            {
                get
                {
                    return this.zaglavljeField;
                }
                set
                {
                    this.zaglavljeField = value;
                }
            }

            public string Jir
            {
                get
                {
                    return this.jirField;
                }
                set
                {
                    this.jirField = value;
                }
            }

            [XmlArrayItem("Greska", IsNullable = false)]
            public GreskaType[] Greske
            {
                get
                {
                    return this.greskeField;
                }
                set
                {
                    this.greskeField = value;
                }
            }

            [XmlElement(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
            public XmlElement Signature
            {
                get
                {
                    return this.signatureField;
                }
                set
                {
                    this.signatureField = value;
                }
            }

            [XmlAttribute()]
            public string Id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/PoslovniProstorZahtjev
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true, Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [XmlRoot(Namespace = "http://www.apis-it.hr/fin/2012/types/f73", IsNullable = false)]
        [Serializable()]
        public class PoslovniProstorZahtjev
        {
            private ZaglavljeType zaglavljeField;

            private PoslovniProstorType poslovniProstorField;

            private string idField;

            public ZaglavljeType Zaglavlje
            {
                get
                {
                    return this.zaglavljeField;
                }
                set
                {
                    this.zaglavljeField = value;
                }
            }

            public PoslovniProstorType PoslovniProstor
            {
                get
                {
                    return this.poslovniProstorField;
                }
                set
                {
                    this.poslovniProstorField = value;
                }
            }

            [XmlAttribute()]
            public string Id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/PoslovniProstorOdgovor
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true, Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [XmlRoot(Namespace = "http://www.apis-it.hr/fin/2012/types/f73", IsNullable = false)]
        [Serializable()]
        public class PoslovniProstorOdgovor
        {
            private ZaglavljeType zaglavljeField;

            private GreskaType[] greskeField;

            private XmlElement signatureField;

            private string idField;

            public ZaglavljeType Zaglavlje
            {
                get
                {
                    return this.zaglavljeField;
                }
                set
                {
                    this.zaglavljeField = value;
                }
            }

            [XmlArrayItem("Greska", IsNullable = false)]
            public GreskaType[] Greske
            {
                get
                {
                    return this.greskeField;
                }
                set
                {
                    this.greskeField = value;
                }
            }

            [XmlElement(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
            public XmlElement Signature
            {
                get
                {
                    return this.signatureField;
                }
                set
                {
                    this.signatureField = value;
                }
            }

            [XmlAttribute()]
            public string Id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/Racun
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class RacunType
        {
            private string oibField;

            private bool uSustPdvField;

            private string datVrijemeField;

            private OznakaSlijednostiType oznSlijedField;

            private BrojRacunaType brRacField;

            private NaknadaType[] naknadeField;

            private string iznosUkupnoField;

            private NacinPlacanjaType nacinPlacField;

            private string oibOperField;

            private string zastKodField;

            private bool nakDostField;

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

            public bool USustPdv
            {
                get
                {
                    return this.uSustPdvField;
                }
                set
                {
                    this.uSustPdvField = value;
                }
            }

            public string DatVrijeme
            {
                get
                {
                    return this.datVrijemeField;
                }
                set
                {
                    this.datVrijemeField = value;
                }
            }

            public OznakaSlijednostiType OznSlijed
            {
                get
                {
                    return this.oznSlijedField;
                }
                set
                {
                    this.oznSlijedField = value;
                }
            }

            public BrojRacunaType BrRac
            {
                get
                {
                    return this.brRacField;
                }
                set
                {
                    this.brRacField = value;
                }
            }

            [XmlArrayItem("Naknada", IsNullable = false)]
            public NaknadaType[] Naknade
            {
                get
                {
                    return this.naknadeField;
                }
                set
                {
                    this.naknadeField = value;
                }
            }

            public string IznosUkupno
            {
                get
                {
                    return this.iznosUkupnoField;
                }
                set
                {
                    this.iznosUkupnoField = value;
                }
            }

            public NacinPlacanjaType NacinPlac
            {
                get
                {
                    return this.nacinPlacField;
                }
                set
                {
                    this.nacinPlacField = value;
                }
            }

            public string OibOper
            {
                get
                {
                    return this.oibOperField;
                }
                set
                {
                    this.oibOperField = value;
                }
            }

            public string ZastKod
            {
                get
                {
                    return this.zastKodField;
                }
                set
                {
                    this.zastKodField = value;
                }
            }

            public bool NakDost
            {
                get
                {
                    return this.nakDostField;
                }
                set
                {
                    this.nakDostField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/BrojRacuna
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class BrojRacunaType
        {
            private string brOznRacField;

            private string oznPosPrField;

            private string oznNapUrField;

            public string BrOznRac
            {
                get
                {
                    return this.brOznRacField;
                }
                set
                {
                    this.brOznRacField = value;
                }
            }

            public string OznPosPr
            {
                get
                {
                    return this.oznPosPrField;
                }
                set
                {
                    this.oznPosPrField = value;
                }
            }

            public string OznNapUr
            {
                get
                {
                    return this.oznNapUrField;
                }
                set
                {
                    this.oznNapUrField = value;
                }
            }
        }

        // http://www.apis-it.hr/fin/2012/types/f73/Naknada
        [GeneratedCode("xsd", "4.0.30319.17929")]
        [DebuggerStepThrough()]
        [DesignerCategory("code")]
        [XmlType(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
        [Serializable()]
        public class NaknadaType
        {
            private string nazivNField;

            private string iznosNField;

            public string NazivN
            {
                get
                {
                    return this.nazivNField;
                }
                set
                {
                    this.nazivNField = value;
                }
            }

            public string IznosN
            {
                get
                {
                    return this.iznosNField;
                }
                set
                {
                    this.iznosNField = value;
                }
            }
        }
    }
}
