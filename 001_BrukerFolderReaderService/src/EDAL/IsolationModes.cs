namespace EDAL {
	/// <summary>
	/// Values are fixed by the COM library. Of these, only IsolMode_Unknown is referenced, through
	/// EdalReader.IsoUnknown.
	/// </summary>
	[System.Runtime.InteropServices.TypeIdentifier("8e79b9a2-107e-4e91-a0ff-01f2591103f3", "EDAL.IsolationModes")]
	// Remarks:
	//     The IsolationModes enumeration defines the isolation mode state of the spectrum.
	//     This enumeration is used by IMSSpectrum.GetIsolationData.
	[System.Runtime.InteropServices.Guid("06710717-0499-4A95-890A-94FA21ED449D")]
	public enum IsolationModes {
		// Summary:
		//     Isolation mode is off.
		IsolMode_Off = 0,

		// Summary:
		//     Isolation mode is on.
		IsolMode_On = 1,

		// Summary:
		//     Isolation mode is unknown.
		IsolMode_Unknown = 255,
	}
}
