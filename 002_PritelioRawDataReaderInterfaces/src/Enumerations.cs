using System.CodeDom.Compiler;
using System.Runtime.Serialization;


namespace Pritelio.RawDataReader.Interfaces
{
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "Polarity", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public enum Polarity
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Positive,
        [EnumMember]
        Negative,
    }

    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "ProfiledOrCentroided", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public enum ProfiledOrCentroided
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Profiled,
        [EnumMember]
        Centroided,
    }

    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "EnergyLevel", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public enum EnergyLevel
    {
        [EnumMember]
        Low,
        [EnumMember]
        High
    }

}
