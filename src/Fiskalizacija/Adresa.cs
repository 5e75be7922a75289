namespace LanlaVio.Fiskalizacija
{
    using System.Xml.Serialization;

    /// <summary>
    /// The Adresa element of AdresniPodatak. Members left null are not serialized.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public class AdresaType
    {
        public string Ulica { get; set; }

        public string KucniBroj { get; set; }

        public string KucniBrojDodatak { get; set; }

        public string BrojPoste { get; set; }

        public string Naselje { get; set; }

        public string Opcina { get; set; }
    }
}
