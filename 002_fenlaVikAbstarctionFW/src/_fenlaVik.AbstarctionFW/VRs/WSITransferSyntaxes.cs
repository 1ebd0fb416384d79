namespace _fenlaVik.VRs
{
	/// <summary>
	/// Different Transfer Syntaxes required for the DICOM implementations. This enum is stronger than the built-in enum, as that does not list JPIP Referenced Transfer Syntax as a simple TS.
	/// </summary>
	public enum WSITransferSyntaxes
	{
		/// <summary>
		/// Implicit VR Little Endian: Default Transfer Syntax for DICOM<br/>
		/// The Implicit VR Endian DICOM Transfer Syntax.Default Transfer Syntax for DICOM
		/// </summary>
		ImplicitVRLittleEndian,

		/// <summary>
		/// Explicit VR Little Endian<br/>
		/// The Explicit VR Endian DICOM Transfer Syntax.
		/// </summary>
		ExplicitVRLittleEndian,
		/// <summary>
		/// Explicit VR Big Endian<br/>
		/// The Explicit VR Big Endian DICOM Transfer Syntax.
		/// </summary>
		ExplicitVRBigEndian,
		/// <summary>
		/// JPEG Baseline (Process 1):Default Transfer Syntaxfor Lossy JPEG 8 Bit Image Compression<br/>
		/// The JPEG Baseline Lossy DICOM Transfer Syntax. 
		/// </summary> 
		JPEGBaseline,
		/// <summary>
		/// JPEG Extended (Process 2 & 4):Default Transfer Syntaxfor Lossy JPEG 8 Bit Image Compression<br/>
		/// The JPEG Extended DICOM Transfer Syntax.
		/// </summary>
		JPEGExtended,
		/// <summary>
		/// JPEG Lossless, Nonhierarchical (Process 14):Default Transfer Syntax for Lossless JPEG Image Compression<br/>
		/// The JPEG lossless Non-Hierarchical DICOM Transfer Syntax.
		/// </summary>
		JPEGLossless,
		/// <summary>
		/// JPEG Lossless, Non-Hierarchical, First-Order Prediction (Process 14 [Selection Value 1]):Default Transfer Syntaxfor Lossless JPEG Image Compression<br/>
		/// A compliant implementation of this TransferSyntax is a compliant implementation of Transfer Syntax UID 1.2.840.10008.1.2.4.57 also.
		/// </summary>
		JPEGLosslessFirstOrder,
		/// <summary>
		/// JPEG-LS Lossless Image Compression<br/>
		/// The JPEG-LS Lossless DICOM Transfer Syntax.
		/// </summary>
		JPEGLSLossless,
		/// <summary>
		/// JPEG-LS Lossy (Near-Lossless) Image Compression
		/// The JPEG-LS Lossy DICOM Transfer Syntax.
		/// </summary>
		JPEGLSLossy,
		/// <summary>
		/// JPEG 2000 Image Compression (Lossless and Lossy):
		/// The JPEG 2000 DICOM Transfer Syntax. Records with Photometric Intrpr:RGB must have planar configuration =1
		/// </summary>
		JPEG2000LosslessAndLossy,
		/// <summary>
		/// JPEG 2000 Image Compression (Lossless and Lossy)
		/// The JPEG 2000 DICOM Transfer Syntax. Records with Photometric Intrpr:YBR_ICT only
		/// </summary>
		JPEG2000Lossless,
		/// <summary>
		///JPEG 2000 Part 2 Multi-component Image Compression (Lossless and Lossy):
		///The JPEG 2000 Part 2 Multi-component Image Compression Transfer Syntax. Records with Photometric Intrpr:RGB must have planar configuration =1
		/// </summary>
		JPEG2000Part2MulticomponentImageCompression,

		/// <summary>
		/// JPEG 2000 Part 2 Multi-component Image Compression (Lossless and Lossy)<br/>
		/// The JPEG 2000 Part 2 Multi-component Image Compression Transfer Syntax. Records with Photometric Intrpr:RGB must have planar configuration =1
		/// </summary>
		JPEG2000Part2MulticomponentImageCompressionLosslessOnly,
		/// <summary>
		/// JPIP Referenced: new TransferSyntax(TSUids.JPIPReferenced, TSVRSEncoding.Unknown, TSDataEncoding.Unknown, TSPixelEncoding.Unknown, TSStreamType.FileSet, false)
		/// </summary>
		JPIPReferenced,
		/// <summary>
		/// JPEG Extended (Process 3 & 5), retired
		/// </summary>
		TsjpegExtProcess3And5typeRetired,
		/// <summary>
		/// JPEG Spectral Selection, Non-Hierarchical (Process 6 & 8), retired
		/// </summary>
		TsjpegSpectralSelectNonhPNProcess6And8typeRetired,
		/// <summary>
		/// JPEG Spectral Selection, Non-Hierarchical (Process 7 & 9), retired
		/// </summary>
		TsjpegFULLnSPECTRALnonHIERARCHICALPROCESS7nANDnBOTH9nRETIRED,
		/// <summary>
		/// JPEG Full Progression, Non-Hierarchical (Process 10 & 12), retired
		/// </summary>
		TsjpegFULLnSPECTRALnonHIERARCHICALNonHPnPROCESS7nANDnBOTH10nRETIRED,
		/// <summary>
		/// JPIP Referenced Deflate
		/// </summary>
		TsjpipEXT,

		// Other names of the transfer syntaxes above.
		/// <summary>
		/// No image compression: the native (uncompressed) Explicit VR Little Endian.
		/// </summary>
		None = ExplicitVRLittleEndian,
		Tsjpeg = JPEGBaseline,
		TsjpegBaselineProcess2And4 = JPEGExtended,
		JPEGLSNearLossless = JPEGLSLossy,
		/// <summary>
		/// JPEG 2000 Image Compression (Lossless Only)
		/// </summary>
		JPEG2000LosslessOnly = JPEG2000Lossless,
		Tsjpeg2000Lossless = JPEG2000Lossless,
		ExplicitVRLittleEndian_LosslessJPEG2000 = JPEG2000Lossless,
		/// <summary>
		/// JPEG 2000 Image Compression (Lossless or Lossy)
		/// </summary>
		JPEG2000Lossy = JPEG2000LosslessAndLossy,
		Tsjpeg2000 = JPEG2000LosslessAndLossy,
		ExplicitVRLittleEndian_JPEG2000 = JPEG2000LosslessAndLossy,
		ExplicitVRLittleEndian_LossyJPEG2000 = JPEG2000LosslessAndLossy,
		Tsjpeg2000MC = JPEG2000Part2MulticomponentImageCompression,
	}
}
