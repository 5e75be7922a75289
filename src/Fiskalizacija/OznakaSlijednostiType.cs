namespace LanlaVio.Fiskalizacija {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public enum OznakaSlijednostiType {
        
        /// <remarks/>
        N,
        
        /// <remarks/>
        P,
    }
}
