namespace EDAL {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The numeric values must match the COM library. Line is used for centroided reads and Profile
    /// for profiled reads.
    /// </summary>
    [TypeIdentifierAttribute("8e79b9a2-107e-4e91-a0ff-01f2591103f3", "EDAL.SpectrumTypes")]
    [GuidAttribute("930A2F8B-E82B-4C19-A9BE-02333B01A572")]
    public enum SpectrumTypes {
        SpectrumType_Line = 0,
        SpectrumType_Profile = 1,
    }
    
    /// <summary>
    /// Unknown is 255, not 2. EdalReader maps it and any unlisted value to Polarity.Unknown.
    /// </summary>
    [TypeIdentifierAttribute("8e79b9a2-107e-4e91-a0ff-01f2591103f3", "EDAL.SpectrumPolarity")]
    [GuidAttribute("4CB67AE3-49D4-4C0B-8C1D-61FE86E73A27")]
    public enum SpectrumPolarity {
		// Summary:
		//     Ion polarity is positive.
		IonPolarity_Positive = 0,

		// Summary:
		//     Ion polarity is negative.
		IonPolarity_Negative = 1,

		// Summary:
		//     Ion polarity is unknown
		IonPolarity_Unknown = 255,
	}
}
