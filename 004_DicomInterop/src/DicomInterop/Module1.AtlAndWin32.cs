/*
 * Gathers, in the Module1 partial class, the native entry points and small pointer-level helpers
 * that let managed code call Kernel32, OleAut32, CRT and ATL routines and work with the DICOM
 * metadata structs. Pinned static fields hold shared progress, counter and exit-list state that
 * native code can point at. The helpers treat native structs as raw memory. Constructors write or
 * initialise through the pointer and return that same pointer, and destructors cast to a base type
 * and hand off to one shared call. The CCommonWSIMetadata Get/Set accessors each read an
 * eight-byte handle at offset 0, resolve it with bjl to a managed CommonWSIMetadata, then set or
 * read one property and report an int status code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using ATL;
using ATL.ATLImplementationDetails;
using std;
using _fenlaVik;

internal partial class Module1
{
	/// <summary>
	/// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call, and the
	/// reliability contract declares that the call will not corrupt state, so it may be used inside
	/// constrained execution regions.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one fixed address for the life of the
	/// app domain, so a pointer handed to native code stays valid. Nothing in this file guards them
	/// with a lock.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* onExitCookie;

	[FixedAddressValueType]
	internal static int initializedFlag;

	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static int uninitializedFlag;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress vtablesProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress nativeProgress;

	[FixedAddressValueType]
	internal static int initCounter;

	[FixedAddressValueType]
	internal static bool domainEntered;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress perProcessProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress perAppDomainProgress;

	/// <summary>
	/// These externs carry no DllImport; MethodImplOptions.Unmanaged marks them as native code, and
	/// PreserveSig returns their result exactly as declared instead of turning failure codes into
	/// exceptions.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CAtlComModule* AtlComModuleConstruct(CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void AtlComModuleTerm(CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void AtlComModuleDestruct(CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void free(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// This form passes a size with the pointer; a pointer-only overload of delete appears further
	/// down, and deleteArray has the same pair.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void delete(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void deleteArray(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern HINSTANCE__* GetResourceInstanceAt(CAtlBaseModule* p0, int p1);

	/// <summary>
	/// The signatures chain the lookups: FindResourceExW or FindResourceW yields the HRSRC that
	/// LoadResource and SizeofResource take, and LoadResource's result is what LockResource takes.
	/// SetLastError lets a caller read the Win32 error after a failed call through
	/// Marshal.GetLastWin32Error.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", EntryPoint = "FindResourceExW", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern HRSRC__* FindResourceExW(HINSTANCE__* p0, char* p1, char* p2, ushort p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", EntryPoint = "FindResourceW", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", EntryPoint = "LoadResource", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", EntryPoint = "LockResource", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void* LockResource(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", EntryPoint = "SizeofResource", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void* @new(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern int __CxxQueryExceptionSize();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CSeErrorLogFile* GetErrorLogFile();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void WriteErrorLog(CSeErrorLogFile* p0, char* p1, int p2, int p3, char* p4);

	/// <summary>
	/// GetProcessHeap and HeapDestroy are declared side by side, but nothing in this file calls
	/// either.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "GetProcessHeap", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* GetProcessHeap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int wmemcpy_s(char* p0, ulong p1, char* p2, ulong p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int* _errno();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _invalid_parameter_noinfo();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", EntryPoint = "HeapDestroy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern int HeapDestroy(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void _invoke_watson(char* p0, char* p1, char* p2, uint p3, ulong p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void delete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void HandleAnsiMessage(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void deleteArray(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void* newArray(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int SafeArrayUnaccessData(CSeSafeArrayBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int SafeArrayAccessData(CSeSafeArrayBase* p0, void** p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int SafeVariantCopyTo(CSeSafeVariant* p0, CComVariant* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int GetParamAt(CSeIDParamArray* p0, int p1, int* p2, CComVariant* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int GetParamCount(CSeIDParamArray* p0, int* p1);

	/// <summary>
	/// VariantInit and VariantClear work on a raw tagVARIANT, so whoever holds the struct must
	/// initialise it before use and clear it afterwards; nothing here does that automatically.
	/// </summary>
	[DllImport("OLEAUT32.dll", EntryPoint = "VariantClear", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int VariantClear(tagVARIANT* p0);

	[DllImport("OLEAUT32.dll", EntryPoint = "VariantInit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void VariantInit(tagVARIANT* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int GetVectorSize(CSeSafeVector* p0, int* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SafeArrayBaseDestruct(CSeSafeArrayBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CSeSafeArrayBase* SafeArrayBaseConstruct(CSeSafeArrayBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int SafeVariantCopyToVariant(CSeSafeVariant* p0, tagVARIANT* p1);

	[DllImport("KERNEL32.dll", EntryPoint = "WideCharToMultiByte", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void WriteErrorLog(CSeErrorLogFile* p0, char* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong* __local_stdio_printf_options();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void* _getFiberPtrId();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _cexit();

	[DllImport("KERNEL32.dll", EntryPoint = "Sleep", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void Sleep(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void __security_init_cookie();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_wait_v2();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_notify();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_unlock();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_lock();

	/// <summary>
	/// Teardown is only the exception-base call bcj on the same pointer; nothing specific to
	/// bad_alloc is released here.
	/// </summary>
	internal unsafe static void BadAllocDestruct(bad_alloc* s)
	{
		bcj((exception*)s);
	}

	/// <summary>
	/// Goes through BadAllocDestruct, which in turn reaches bcj, so both types share one teardown
	/// path.
	/// </summary>
	internal unsafe static void BadArrayNewLengthDestruct(bad_array_new_length* s)
	{
		BadAllocDestruct((bad_alloc*)s);
	}

	internal unsafe static void BadCastDestruct(bad_cast* s)
	{
		// Same single call as BadAllocDestruct, reached by a direct cast rather than through
		// another destructor.
		bcj((exception*)s);
	}

	/// <summary>
	/// Maps a Win32 error number to an int status. Zero and values already in negative status form
	/// are returned unchanged, and positive values are packed into the 0x80070000 family.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		int result;
		// The int cast sends both 0 and every value with the top bit set down this branch, so 0
		// stays 0 and 0x80000001 is returned as is.
		if ((int)x <= 0)
		{
			result = (int)x;
		}
		else
		{
			// Example: x = 5 keeps its low 16 bits (5) and ORs in 2147942400 (0x80070000), giving
			// 0x80070005, which is -2147024891 as an int. Bits above the low 16 are dropped, so
			// 0x10005 yields the same result.
			result = (int)((long)((ulong)(x & 65535u) | 2147942400uL));
		}
		return result;
	}

	/// <summary>
	/// Stores hr in the first four bytes and returns the same pointer so the call can be used as an
	/// expression.
	/// </summary>
	internal unsafe static CAtlException* AtlExceptionConstruct(CAtlException* s, int hr)
	{
		*(int*)s = hr;
		return s;
	}

	/// <summary>
	/// Does no work; returns its argument unchanged.
	/// </summary>
	internal unsafe static CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesConstruct(CAtlReleaseManagedClassFactories* s)
	{
		return s;
	}

	/// <summary>
	/// Overwrites the first eight bytes with the manager pointer. The pointer is only stored; no
	/// reference count or copy is taken here.
	/// </summary>
	internal unsafe static void NilStringDataSetManager(CNilStringData* s, IAtlStringMgr* pMgr)
	{
		*(long*)s = (long)pMgr;
	}

	internal unsafe static int GetStringLength(char* pszSrc)
	{
		// Measures the string through bme, whereas the two-argument overload below takes the
		// caller's length instead.
		return bme(pszSrc);
	}

	/// <summary>
	/// Ignores pszSrc and returns nLength as given, so a wrong length passes through unchecked.
	/// </summary>
	internal unsafe static int GetStringLength(char* pszSrc, int nLength)
	{
		return nLength;
	}

	internal unsafe static void CopyChars(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
	{
		// -1 means the length is unknown. The source is measured and one is added so the
		// terminator is copied too; for "abc" that is 3 + 1 = 4 characters.
		if (nSrcLength == -1)
		{
			nSrcLength = GetStringLength(pszSrc) + 1;
		}
		// Both lengths are widened to ulong for bmd, so a negative value other than -1 becomes a
		// huge count; for example, -2 turns into 18446744073709551614.
		bmd(pszDest, (ulong)nDestLength, pszSrc, (ulong)nSrcLength);
	}

	internal unsafe static CAtlStringMgrStaticInitializer* StringMgrStaticInitializerConstruct(CAtlStringMgrStaticInitializer* s)
	{
		// bdn runs on every construction, and the same pointer is returned.
		bdn();
		return s;
	}

	internal unsafe static void* StringMgrStaticInitializerAsPointer(CAtlStringMgrStaticInitializer* s)
	{
		// Returns the same address, only retyped as void*.
		return s;
	}

	internal unsafe static void MrxsProprietaryChannelDataDestruct(CMRXSProprietaryChannelData* s)
	{
		// This and the other destructors below cast to CDicomInteropBase* and call cvv, so their
		// teardown is entirely the shared base's.
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static CCommonWSIMetadata* CommonWsiMetadataConstruct(CCommonWSIMetadata* s)
	{
		// Construction goes through cvu on the base and pairs with the cvv call in
		// CommonWsiMetadataDestruct.
		cvu((CDicomInteropBase*)s);
		return s;
	}

	internal unsafe static void CommonWsiMetadataDestruct(CCommonWSIMetadata* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static void WholeSlideMicroscopyImageCommonDataDestruct(CWholeSlideMicroscopyImageCommonData* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static void EnhancedGeneralEquipmentDataDestruct(CEnhancedGeneralEquipmentData* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static void OpticalPathsCommonDataDestruct(COpticalPathsCommonData* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static void SpecimenCommonDataDestruct(CSpecimenCommonData* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static void PatientNameDestruct(CPatientName* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static void DcmDataSetDestruct(CDcmDataSet* s)
	{
		cvv((CDicomInteropBase*)s);
	}

	internal unsafe static CCommonWSIMetadata* CommonWsiMetadataAssign(CCommonWSIMetadata* s, CCommonWSIMetadata* crSource)
	{
		// The source is resolved to its managed object before cvz is called on s, so when s and
		// crSource are the same object, the value is already in hand before s is touched.
		CommonWSIMetadata p = bjl(eqr((CDicomInteropBase*)crSource));
		cvz((CDicomInteropBase*)s);
		// bjm gets the resolved source and the storage of s. Returning s allows assignments to be
		// chained.
		bjm(p, (void**)s);
		return s;
	}

	internal unsafe static int SetWholeSlidePreviewRoiLeft(CCommonWSIMetadata* s, int Coord)
	{
		// Offset 0 of s holds the handle that bjl resolves. A zero handle means there is no
		// object: the setter returns -2147467259 and writes nothing.
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		// The setter assigns unconditionally, with no range check, so negative coordinates pass
		// straight through.
		bjl(num).WholeSlidePreviewRoiLeft = Coord;
		return 0;
	}

	/// <summary>
	/// Each getter checks in this order. A zero handle returns -2147467259. A null output pointer
	/// returns 0 and writes nothing. A value not flagged present returns -2147024809 and leaves the
	/// output untouched. Otherwise the value is written and 0 is returned.
	/// </summary>
	internal unsafe static int GetWholeSlidePreviewRoiLeft(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		// A null output pointer counts as success before the object is even resolved, so a return
		// of 0 alone does not prove that a value was delivered.
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		// The Is flag separates "never set" from a stored value, so a stored 0 is still returned
		// while an unset field fails.
		if (!commonWSIMetadata.IsWholeSlidePreviewRoiLeft)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlidePreviewRoiLeft;
		return 0;
	}

	/// <summary>
	/// Top, Right and Bottom repeat the Left pattern; only the property touched differs.
	/// </summary>
	internal unsafe static int SetWholeSlidePreviewRoiTop(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlidePreviewRoiTop = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlidePreviewRoiTop(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsWholeSlidePreviewRoiTop)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlidePreviewRoiTop;
		return 0;
	}

	/// <summary>
	/// Same zero-handle check and unconditional assignment as the other preview setters.
	/// </summary>
	internal unsafe static int SetWholeSlidePreviewRoiRight(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlidePreviewRoiRight = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlidePreviewRoiRight(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsWholeSlidePreviewRoiRight)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlidePreviewRoiRight;
		return 0;
	}

	/// <summary>
	/// Last preview edge, checked and assigned the same way as the rest.
	/// </summary>
	internal unsafe static int SetWholeSlidePreviewRoiBottom(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlidePreviewRoiBottom = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlidePreviewRoiBottom(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsWholeSlidePreviewRoiBottom)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlidePreviewRoiBottom;
		return 0;
	}

	/// <summary>
	/// The barcode region accessors follow the same handle, null-pointer and Is-flag sequence as
	/// the preview region ones.
	/// </summary>
	internal unsafe static int SetWholeSlideBarcodeRoiLeft(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlideBarcodeRoiLeft = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlideBarcodeRoiLeft(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		// An unset barcode edge fails with -2147024809 even though the handle and output pointer
		// are both valid.
		if (!commonWSIMetadata.IsWholeSlideBarcodeRoiLeft)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlideBarcodeRoiLeft;
		return 0;
	}

	internal unsafe static int SetWholeSlideBarcodeRoiTop(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlideBarcodeRoiTop = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlideBarcodeRoiTop(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsWholeSlideBarcodeRoiTop)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlideBarcodeRoiTop;
		return 0;
	}

	/// <summary>
	/// Same pattern for the right edge of the barcode region.
	/// </summary>
	internal unsafe static int SetWholeSlideBarcodeRoiRight(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlideBarcodeRoiRight = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlideBarcodeRoiRight(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsWholeSlideBarcodeRoiRight)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlideBarcodeRoiRight;
		return 0;
	}

	/// <summary>
	/// The barcode bottom setter, like the others, stores any int without checking it against the
	/// top edge.
	/// </summary>
	internal unsafe static int SetWholeSlideBarcodeRoiBottom(CCommonWSIMetadata* s, int Coord)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).WholeSlideBarcodeRoiBottom = Coord;
		return 0;
	}

	internal unsafe static int GetWholeSlideBarcodeRoiBottom(CCommonWSIMetadata* s, int* CoordPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (CoordPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsWholeSlideBarcodeRoiBottom)
		{
			return -2147024809;
		}
		*CoordPtr = commonWSIMetadata.WholeSlideBarcodeRoiBottom;
		return 0;
	}

	/// <summary>
	/// These scanmap setters take uint, so no negative offset can be stored, but any value up to
	/// 4294967295 is accepted.
	/// </summary>
	internal unsafe static int SetOriginalScanmapROIOffsetXPixels(CCommonWSIMetadata* s, uint X)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).OriginalScanmapROIOffsetXPixels = X;
		return 0;
	}

	internal unsafe static int GetOriginalScanmapROIOffsetXPixels(CCommonWSIMetadata* s, uint* XPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		// As with the int getters, a null output pointer returns 0 without reading the property.
		if (XPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsOriginalScanmapROIOffsetXPixels)
		{
			return -2147024809;
		}
		*(int*)XPtr = (int)commonWSIMetadata.OriginalScanmapROIOffsetXPixels;
		return 0;
	}

	internal unsafe static int SetOriginalScanmapROIOffsetYPixels(CCommonWSIMetadata* s, uint Y)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).OriginalScanmapROIOffsetYPixels = Y;
		return 0;
	}

	internal unsafe static int GetOriginalScanmapROIOffsetYPixels(CCommonWSIMetadata* s, uint* YPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (YPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		if (!commonWSIMetadata.IsOriginalScanmapROIOffsetYPixels)
		{
			return -2147024809;
		}
		*(int*)YPtr = (int)commonWSIMetadata.OriginalScanmapROIOffsetYPixels;
		return 0;
	}

	/// <summary>
	/// Width is set exactly like the offsets; a width of 0 is accepted and stored.
	/// </summary>
	internal unsafe static int SetOriginalScanmapWidthPixels(CCommonWSIMetadata* s, uint Width)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		bjl(num).OriginalScanmapWidthPixels = Width;
		return 0;
	}

	internal unsafe static int GetOriginalScanmapWidthPixels(CCommonWSIMetadata* s, uint* WidthPtr)
	{
		ulong num = (ulong)(*(long*)s);
		if (num == 0L)
		{
			return -2147467259;
		}
		if (WidthPtr == null)
		{
			return 0;
		}
		CommonWSIMetadata commonWSIMetadata = bjl(num);
		// An unset width fails with -2147024809 rather than reporting 0.
		if (!commonWSIMetadata.IsOriginalScanmapWidthPixels)
		{
			return -2147024809;
		}
		*(int*)WidthPtr = (int)commonWSIMetadata.OriginalScanmapWidthPixels;
		return 0;
	}
}
