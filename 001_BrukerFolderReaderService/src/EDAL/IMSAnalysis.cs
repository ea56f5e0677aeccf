/*
 * COM interface for an EDAL analysis: Open loads the data at a path, after which
 * MSSpectrumCollection gives its spectra, the order EdalReader uses.
 */
namespace EDAL {
    using System.Runtime.InteropServices;
    
    
    [GuidAttribute("401AFF6A-C542-4B50-8723-58C14BBABE06")]
    [ComImport()]
    [TypeIdentifier()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IMSAnalysis {

        MSSpectrumCollection MSSpectrumCollection {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(2)]
        void Open([In] [MarshalAs(UnmanagedType.BStr)] string DataFilePath);
    }
}
