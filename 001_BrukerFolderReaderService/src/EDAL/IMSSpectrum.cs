/*
 * COM interface for one EDAL spectrum, read by EdalReader.
 */
namespace EDAL {
    using System.Runtime.InteropServices;
    using System;
    
    
    [GuidAttribute("AC28C948-F617-4E6D-A31E-C1A7A4748C23")]
    [ComImport()]
    [TypeIdentifier()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IMSSpectrum {
        
        /// <summary>
        /// Fills the out variants with arrays of the requested type and returns the point count.
        /// EdalReader casts them to double[].
        /// </summary>
        [DispId(1)]
        int GetMassIntensityValues([In] EDAL.SpectrumTypes spectrumType, [MarshalAs(UnmanagedType.Struct)] out object pMasses, [MarshalAs(UnmanagedType.Struct)] out object pIntensities);
        
        [DispId(2)]
        int MSMSStage {
            get;
        }
        
        [DispId(4)]
        double RetentionTime {
            get;
        }
        
        /// <summary>
        /// EdalReader casts the masses variant to double[,] and takes [0,0] as the precursor.
        /// </summary>
        [DispId(5)]
        int GetIsolationData([MarshalAs(UnmanagedType.Struct)] out object pMasses, out System.Array pIsolationModi);

		[DispId(7)]
		EDAL.SpectrumPolarity Polarity { get; }
    }
}
