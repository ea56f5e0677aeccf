/*
 * COM interface for an analysis's spectrum list. EdalReader reads Count and fetches spectra
 * through the default indexer at indexes 1 through Count.
 */
namespace EDAL {
    using System.Collections;
    using System.Runtime.InteropServices;
    
    
    [GuidAttribute("C2DA5F65-B1C7-4BB8-BFA9-4C422DDCD2F7")]
    [ComImport()]
    [TypeIdentifier()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IMSSpectrumCollection : IEnumerable {
        
        EDAL.IMSSpectrum this[[In] int index] {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispId(1)]
        int Count {
            get;
        }
    }
}
