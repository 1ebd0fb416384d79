/*
 * Bridges native wrapper blocks and managed objects: each Wrap method allocates an 8-byte block
 * and stores a GCHandle to a managed object in it through the matching Set function, and the
 * Unwrap and Get functions read that handle back and cast its target. The CCommonWSIMetadata
 * accessors follow a pointer held in the native object's first 8 bytes to such a block, then read
 * or write properties on the managed CommonWSIMetadata and return 0 or a failure code. The
 * remaining helpers handle lower-level work: assigning, copying and loading ATL CString values by
 * working on the string's data pointer, a checked memory copy that reports through errno, string
 * resource lookup, and iterator and vector helpers that step raw element pointers by the element
 * size. A block must be filled by a Wrap or Set call before any Unwrap or Get call reads it.
 */
using _fenlaVik;
using _fenlaVik.Interfaces;
using ATL;
using std;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    #region AbstractionWrappers


    #region CCommonWSIMetadata methods
    /// <summary>
    /// <para>Sets the length (in pixels) of the Original Scanmap along the height axis prior to anonymisation, compression and resizing</para>
    /// </summary>
    /// <param name="s">CCommonWSIMetadata object</param>
    /// <param name="Height">The length (in pixels) of the Original Scanmap along the height axis prior to anonymisation, compression and resizing</param>
    /// <returns>error code</returns>
    internal unsafe static int SetOriginalScanmapHeightPixels(CCommonWSIMetadata* s, uint Height)
    {
        // The first 8 bytes of s hold the address of a dg block, whose own first 8 bytes hold the
        // GCHandle read by GetCommonWSIMetadata. A zero address means nothing has been wrapped
        // yet.
        dg* t = (dg*)(*(long*)s);
        if ((nint)t != 0)
        {
            // The value goes straight into the managed object behind the handle, with no range
            // check, so any uint including 0 is stored and the object then reports the height as
            // assigned.
            UnwrapCommonWSIMetadata(t).OriginalScanmapHeightPixels = Height;
            return 0;
        }
        // Reached only when s holds no wrapper block; no managed object is touched and 0x80004005
        // is returned.
        return unchecked((int)0x80004005);
    }

    /// <summary>
    /// <para>Gets the length (in pixels) of the Original Scanmap along the height axis prior to anonymisation, compression and resizing</para>
    /// </summary>
    /// <param name="s">CCommonWSIMetadata object</param>
    /// <param name="HeightPtr">The length(in pixels) of the Original Scanmap along the height axis prior to anonymisation, compression and resizing</param>
    /// <returns>error code</returns>
    /// <remarks>It is an error to call this function if no value has yet been assigned to the OriginalScanMapHeightPixels property of the underlying CommonWSIMetadata object</remarks>
    internal unsafe static int GetOriginalScanmapHeightPixels(CCommonWSIMetadata* s, uint* HeightPtr)
    {
        // Same lookup as the setter: the wrapper address is read from the first 8 bytes of s, and
        // a zero address gives 0x80004005.
        dg* t = (dg*)(*(long*)s);
        if ((nint)t != 0)
        {
            // A null output pointer returns success at once, before the property is checked, so
            // nothing is read and nothing is written.
            if (HeightPtr == null)
            {
                return 0;
            }
            CommonWSIMetadata u = UnwrapCommonWSIMetadata(t);
            // The IsOriginalScanmapHeightPixels flag tells whether a value was ever assigned;
            // reading the height before any assignment is rejected instead of handing back a
            // default.
            if (u.IsOriginalScanmapHeightPixels)
            {
                *HeightPtr = u.OriginalScanmapHeightPixels;
                return 0;
            }
            // Returned when the height was never set; *HeightPtr is left unchanged, so callers
            // must test for this code before using the output.
            return unchecked((int)0x80070057);
        }
        return unchecked((int)0x80004005);
    }

    /// <summary>
    /// <para>Set CompressionType</para>
    /// </summary>
    /// <param name="lCompressionType">CommonWSIMetadata type</param>
    /// <returns>error code</returns>
    internal unsafe static int SetOriginalCompressionType(CCommonWSIMetadata* s, int lCompressionType)
    {
        // A zero wrapper address in the first 8 bytes of s makes the call fail with 0x80004005, as
        // in the other accessors.
        dg* t = (dg*)(*(long*)s);
        if ((nint)t != 0)
        {
            // Any int is accepted and stored unchanged, including 0 and negative values.
            UnwrapCommonWSIMetadata(t).OriginalCompressionType = lCompressionType;
            return 0;
        }
        return unchecked((int)0x80004005);
    }

    /// <summary>
    /// <para>Gets the compression type that the image has in the native imaging device</para>
    /// </summary>
    /// <param name="rlCompressionType">the compression type that the image has in the native imaging device</param>
    /// <returns>error code</returns>
    /// <remarks>It is an error to call this function if no value has yet been assigned to the OriginalCompressionType property of the underlying WSIMetadata object</remarks>
    internal unsafe static int GetOriginalCompressionType(CCommonWSIMetadata* s, int* rlCompressionType)
    {
        dg* t = (dg*)(*(long*)s);
        if ((nint)t != 0)
        {
            // Unlike GetOriginalScanmapHeightPixels, this getter writes through rlCompressionType
            // without a null check, so the caller must supply a writable int.
            CommonWSIMetadata u = UnwrapCommonWSIMetadata(t);
            if (u.IsOriginalCompressionType)
            {
                *rlCompressionType = u.OriginalCompressionType;
                return 0;
            }
            // The compression type was never assigned, so the output is left untouched and
            // 0x80070057 is returned.
            return unchecked((int)0x80070057);
        }
        return unchecked((int)0x80004005);
    }

    /// <summary>
    /// <para>Sets the Compression Factor that the image had in the native imaging device</para>
    /// </summary>
    /// <param name="s">CCommonWSIMetadata object</param>
    /// <param name="lCompressionFactor">Compression factor value that the image had in the native imaging device</param>
    /// <returns>error code</returns>
    internal unsafe static int SetOriginalCompressionFactor(CCommonWSIMetadata* s, int lCompressionFactor)
    {
        dg* t = (dg*)(*(long*)s);
        if ((nint)t != 0)
        {
            // Stored unchanged on the managed object; no range check is made on the factor.
            UnwrapCommonWSIMetadata(t).OriginalCompressionFactor = lCompressionFactor;
            return 0;
        }
        return unchecked((int)0x80004005);
    }

    /// <summary>
    /// <para>Gets the Compression Factor that the image had in the native imaging device</para>
    /// </summary>
    /// <param name="rlCompressionFactor">the Compression Factor that the image had in the native imaging device</param>
    /// <returns>error code</returns>
    /// <remarks>It is an error to call this function if no value has yet been assigned to the OriginalCompressionFactor property of the underlying WSIMetadata object</remarks>
    internal unsafe static int GetOriginalCompressionFactor(CCommonWSIMetadata* s, int* rlCompressionFactor)
    {
        dg* t = (dg*)(*(long*)s);
        if ((nint)t != 0)
        {
            CommonWSIMetadata u = UnwrapCommonWSIMetadata(t);
            // The output pointer is written only when IsOriginalCompressionFactor is set, and, as
            // with the compression type, it is not null-checked.
            if (u.IsOriginalCompressionFactor)
            {
                *rlCompressionFactor = u.OriginalCompressionFactor;
                return 0;
            }
            return unchecked((int)0x80070057);
        }
        return unchecked((int)0x80004005);
    }

    /// <summary>Converts a native wrapper to a CommonWSIMetadata object</summary>
    /// <param name="cpWrapper">native wrapper being passed</param>
    /// <returns>CommonWSIMetadata object</returns>
    internal unsafe static CommonWSIMetadata UnwrapCommonWSIMetadata(void* cpWrapper)
    {
        // cpWrapper must be a block filled by WrapCommonWSIMetadata or SetCommonWSIMetadata; its
        // first 8 bytes are read as a GCHandle and the target is cast to CommonWSIMetadata.
        return GetCommonWSIMetadata((dg*)cpWrapper);
    }

    /// <summary>
    /// <para>Converts a CommonWSIMetadata object to a native wrapper</para>
    /// </summary>
    /// <param name="clr">CommonWSIMetadata object being passed</param>
    /// <param name="rpWrapper">receives the native wrapper</param>
    /// <returns>true</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WrapCommonWSIMetadata(CommonWSIMetadata clr, void** rpWrapper)
    {
        // The 8-byte block holds exactly one 64-bit GCHandle value, which is all
        // SetCommonWSIMetadata writes into it.
        dg* t = (dg*)@new(8ul);
        // u records that the block no longer needs freeing here; if SetCommonWSIMetadata throws
        // before u is set, the finally clause deletes the block so it is not lost.
        bool u = false;
        try {
            if ((nint)t != 0)
            {
                // SetCommonWSIMetadata returns the same pointer it was given, now holding a handle
                // that keeps clr alive.
                dg* v = SetCommonWSIMetadata(t, clr);
                u = true;
                *rpWrapper = v;
                return true;
            }
            else {
                *rpWrapper = null;
                u = true;
                return true;
            }
        }
        finally {
            if (!u)
            {
                // Runs only on the exception path, with the same 8-byte size that was passed to
                // @new.
                delete((void*)t, 8ul);
            }
        }
    }

    /// <summary>Converts a native wrapper to a WholeSlideMicroscopyImageCommonData object</summary>
    /// <param name="cpWrapper">native wrapper being passed</param>
    /// <returns>WholeSlideMicroscopyImageCommonData object</returns>
    internal unsafe static WholeSlideMicroscopyImageCommonData UnwrapWholeSlideMicroscopyImageCommonData(void* cpWrapper)
    {
        // Like the other Unwrap functions, this one only casts the pointer and hands it to the
        // matching Get function, which reads the handle stored in its first 8 bytes.
        return GetWholeSlideMicroscopyImageCommonData((df*)cpWrapper);
    }

    /// <summary>Converts a native wrapper to an EnhancedGeneralEquipmentData object</summary>
    /// <param name="cpWrapper">native wrapper being passed</param>
    /// <returns>EnhancedGeneralEquipmentData object</returns>
    internal unsafe static EnhancedGeneralEquipmentData UnwrapEnhancedGeneralEquipmentData(void* cpWrapper)
    {
        return GetEnhancedGeneralEquipmentData((de*)cpWrapper);
    }

    /// <summary>Converts a native wrapper to an OpticalPathsCommonData object</summary>
    /// <param name="cpWrapper">native wrapper being passed</param>
    /// <returns>OpticalPathsCommonData object</returns>
    internal unsafe static OpticalPathsCommonData UnwrapOpticalPathsCommonData(void* cpWrapper)
    {
        return GetOpticalPathsCommonData((dd*)cpWrapper);
    }

    /// <summary>Converts a native wrapper to a SpecimenCommonData object</summary>
    /// <param name="cpWrapper">native wrapper being passed</param>
    /// <returns>SpecimenCommonData object</returns>
    internal unsafe static SpecimenCommonData UnwrapSpecimenCommonData(void* cpWrapper)
    {
        return GetSpecimenCommonData((dc*)cpWrapper);
    }

    /// <summary>
    /// <para>Converts a IDcmDataSet object to a native wrapper</para>
    /// </summary>
    /// <param name="clr">IDcmDataSet object being passed</param>
    /// <param name="rpWrapper">receives the native wrapper</param>
    /// <returns>true</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WrapDcmDataSet(IDcmDataSet clr, void** rpWrapper)
    {
        // Follows the same allocate, store handle, free-on-exception pattern as
        // WrapCommonWSIMetadata, using a db block that GetDcmDataSet later reads.
        db* t = (db*)@new(8ul);
        bool u = false;
        try {
            if ((nint)t != 0)
            {
                // SetDcmDataSet stores a new GCHandle to clr in the block, and the filled block is
                // handed to the caller through rpWrapper.
                db* v = SetDcmDataSet(t, clr);
                u = true;
                *rpWrapper = v;
                return true;
            }
            else {
                *rpWrapper = null;
                u = true;
                return true;
            }
        }
        finally {
            if (!u)
            {
                delete((void*)t, 8ul);
            }
        }
    }

    /// <summary>Converts a native wrapper to a MRXSProprietaryChannelData object</summary>
    /// <param name="cpWrapper">native wrapper being passed</param>
    /// <returns>MRXSProprietaryChannelData object</returns>
    internal unsafe static MRXSProprietaryChannelData UnwrapMRXSProprietaryChannelData(void* cpWrapper)
    {
        // The block must have been filled by WrapMRXSProprietaryChannelData; a block from another
        // Wrap function would fail the cast in GetMRXSProprietaryChannelData.
        return GetMRXSProprietaryChannelData((da*)cpWrapper);
    }

    /// <summary>
    /// <para>Converts a MRXSProprietaryChannelData object to a native wrapper</para>
    /// </summary>
    /// <param name="clr">MRXSProprietaryChannelData object being passed</param>
    /// <param name="rpWrapper">receives the native wrapper</param>
    /// <returns>true</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WrapMRXSProprietaryChannelData(MRXSProprietaryChannelData clr, void** rpWrapper)
    {
        // Same pattern again: an 8-byte block, a handle stored in it, and delete in finally only
        // when an exception escapes before u is set.
        da* t = (da*)@new(8ul);
        bool u = false;
        try {
            if ((nint)t != 0)
            {
                da* v = SetMRXSProprietaryChannelData(t, clr);
                u = true;
                *rpWrapper = v;
                return true;
            }
            else {
                *rpWrapper = null;
                u = true;
                return true;
            }
        }
        finally {
            if (!u)
            {
                delete((void*)t, 8ul);
            }
        }
    }
    #endregion


    #region ATL::CString methods

    /// <summary>assign string</summary>
    /// <param name="s">ATL::CString object pointer</param>
    /// <param name="strSrc">source ATL::CString reference</param>
    /// <returns>ATL::CString object pointer</returns>
    internal unsafe static cp* AssignString(cp* s, cp* strSrc)
    {
        // The cp pointers are reinterpreted as cx so that the shared Assign implementation does
        // the work; s is returned to allow chained assignment.
        Assign((cx*)s, (cx*)strSrc);
        return s;
    }

    /// <summary>releases internal memory of the string</summary>
    /// <param name="s">ATL::CString object pointer</param>
    internal unsafe static void ReleaseString(cp* s)
    {
        // Release passes the data header, found 24 bytes below the character pointer, to bdg.
        Release((cx*)s);
    }

    /// <summary>initializes the string as a copy of another string</summary>
    /// <param name="s">ATL::CString object pointer</param>
    /// <param name="strSrc">source ATL::CString reference</param>
    /// <returns>ATL::CString object pointer</returns>
    [SpecialName]
    internal unsafe static cp* ConstructStringCopy(cp* s, cp* strSrc)
    {
        // Marked SpecialName and called on uninitialised storage; ConstructCopy attaches to the
        // source's data instead of copying characters.
        ConstructCopy((cx*)s, (cx*)strSrc);
        return s;
    }

    internal unsafe static char* GetBuffer(cx* s, int nMinBufferLength)
    {
        // The result of bld is returned directly, with nMinBufferLength passed through unchanged.
        return bld(s, nMinBufferLength);
    }
    #endregion


    #region Pass-through helpers

    /// <summary>
    /// This overload and the ones below return their argument unchanged; they only carry a pointer
    /// of the given type from one call to the next.
    /// </summary>
    internal unsafe static std.co* Forward(std.co* _Arg)
    {
        return _Arg;
    }

    internal unsafe static CWholeSlideMicroscopyImageCommonData* Forward(CWholeSlideMicroscopyImageCommonData* _Arg)
    {
        return _Arg;
    }

    internal unsafe static CEnhancedGeneralEquipmentData* Forward(CEnhancedGeneralEquipmentData* _Arg)
    {
        return _Arg;
    }

    internal unsafe static COpticalPathsCommonData* Forward(COpticalPathsCommonData* _Arg)
    {
        return _Arg;
    }

    internal unsafe static CSpecimenCommonData* Forward(CSpecimenCommonData* _Arg)
    {
        return _Arg;
    }

    internal unsafe static int* Forward(int* _Arg)
    {
        return _Arg;
    }

    internal unsafe static DicomInteropDefines.EWSITransferSyntaxes* Forward(DicomInteropDefines.EWSITransferSyntaxes* _Arg)
    {
        return _Arg;
    }

    internal unsafe static cp* Forward(cp* _Arg)
    {
        return _Arg;
    }

    internal unsafe static cp** Forward(cp** _Arg)
    {
        return _Arg;
    }

    internal unsafe static h.__l3.cq* Forward(h.__l3.cq* _Arg)
    {
        return _Arg;
    }

    internal unsafe static g.__l3.cr* Forward(g.__l3.cr* _Arg)
    {
        return _Arg;
    }

    internal unsafe static i.__l3.cs* Forward(i.__l3.cs* _Arg)
    {
        return _Arg;
    }
    #endregion
    #endregion


    #region Support functions

    /// <summary>getter function for MRXSProprietaryChannelData.</summary>
    [SecuritySafeCritical]
    internal unsafe static MRXSProprietaryChannelData GetMRXSProprietaryChannelData(da* pp)
    {
        // The first 8 bytes of pp are turned back into a GCHandle and its Target cast; an object
        // of another type would make the cast throw.
        return (MRXSProprietaryChannelData)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>setter function for MRXSProprietaryChannelData.</summary>
    internal unsafe static da* SetMRXSProprietaryChannelData(da* pp, MRXSProprietaryChannelData dt)
    {
        *(long*)pp = (nint)GCHandle.Alloc(dt);
        // GCHandle.Alloc creates a normal handle, so dt stays reachable by the garbage collector
        // until that handle is freed; pp is returned for the Wrap methods to store.
        return pp;
    }

    /// <summary>setter function for IDcmDataSet.</summary>
    internal unsafe static db* SetDcmDataSet(db* pp, IDcmDataSet dt)
    {
        *(long*)pp = (nint)GCHandle.Alloc(dt);
        // Stores a new handle to the IDcmDataSet in the first 8 bytes of pp; GetDcmDataSet reads
        // it back with the same layout.
        return pp;
    }

    /// <summary>getter function for SpecimenCommonData.</summary>
    [SecuritySafeCritical]
    internal unsafe static SpecimenCommonData GetSpecimenCommonData(dc* pp)
    {
        // Reads the handle from the first 8 bytes of pp; pp must hold a handle whose target is a
        // SpecimenCommonData.
        return (SpecimenCommonData)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>getter function for OpticalPathsCommonData.</summary>
    [SecuritySafeCritical]
    internal unsafe static OpticalPathsCommonData GetOpticalPathsCommonData(dd* pp)
    {
        return (OpticalPathsCommonData)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>getter function for EnhancedGeneralEquipmentData.</summary>
    [SecuritySafeCritical]
    internal unsafe static EnhancedGeneralEquipmentData GetEnhancedGeneralEquipmentData(de* pp)
    {
        return (EnhancedGeneralEquipmentData)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>getter function for WholeSlideMicroscopyImageCommonData.</summary>
    [SecuritySafeCritical]
    internal unsafe static WholeSlideMicroscopyImageCommonData GetWholeSlideMicroscopyImageCommonData(df* pp)
    {
        // Same handle layout as the other getters; only the cast target differs.
        return (WholeSlideMicroscopyImageCommonData)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>getter function for CommonWSIMetadata.</summary>
    [SecuritySafeCritical]
    internal unsafe static CommonWSIMetadata GetCommonWSIMetadata(dg* pp)
    {
        // UnwrapCommonWSIMetadata and all six CCommonWSIMetadata accessors end up here to reach
        // the managed metadata object.
        return (CommonWSIMetadata)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>setter function for CommonWSIMetadata.</summary>
    internal unsafe static dg* SetCommonWSIMetadata(dg* pp, CommonWSIMetadata dt)
    {
        *(long*)pp = (nint)GCHandle.Alloc(dt);
        // Each call allocates a new handle, so filling the same block twice replaces the stored
        // value without freeing the previous handle.
        return pp;
    }

    /// <summary>assign string</summary>
    internal unsafe static cp* AssignString(cp* s, char* pszSrc)
    {
        // Delegates to Assign with a character pointer, which copies the null-terminated text
        // through SetString.
        Assign((cx*)s, pszSrc);
        return s;
    }

    internal unsafe static IAtlStringMgr* GetStringManager()
    {
        // Returns whatever bdn returns, without checking it.
        return bdn();
    }

    internal unsafe static CStringData* GetData(cx* s)
    {
        // The string object holds the address of its first character, and the CStringData header
        // sits 24 bytes below it; characters at 0x1018 give a header at 0x1000.
        return (CStringData*)((*(long*)s) - 24);
    }

    internal unsafe static char* GetChars(cx* s)
    {
        // The first 8 bytes of the string object are the character pointer itself, so no offset is
        // applied here.
        return (char*)(*(long*)s);
    }

    /// <summary>assign string</summary>
    internal unsafe static cx* Assign(cx* s, cx* strSrc)
    {
        // Both data headers are looked up first so that assigning a string to itself, or to a
        // string already sharing its buffer, can be spotted and skipped.
        CStringData* pt0 = GetData(strSrc);
        CStringData* pt = GetData(s);
        // Equal headers mean both strings already use the same data, so nothing changes.
        if ((nint)pt0 != (nint)pt)
        {
            // The data is shared only when bde(pt) is false and the first 8 bytes of both headers
            // match; in every other case the characters are copied.
            if (!(bde(pt)) && (*(long*)pt0) == (*(long*)pt))
            {
                // bll runs on the source data before bdg runs on the destination's old data, and
                // the result of bll is what gets attached to s.
                CStringData* pt1 = bll(pt0);
                bdg(pt);
                Attach(s, pt1);
            }
            else {
                // Copy path: blq gives the source length, GetChars its first character, and blo
                // writes that many characters into s.
                int nStrOrSrcLength = blq(strSrc);
                char* p = GetChars(strSrc);
                blo(s, p, nStrOrSrcLength);
            }
        }
        return s;
    }

    /// <summary>releases internal memory of the string</summary>
    internal unsafe static void Release(cx* s)
    {
        // Release works on the header rather than the character pointer; the string's own first 8
        // bytes are left unchanged here.
        bdg(GetData(s));
    }

    /// <summary>initializes the string as a copy of another string</summary>
    [SpecialName]
    internal unsafe static cx* ConstructCopy(cx* s, cx* strSrc)
    {
        // The new string takes the value bll returns for the source's header, not a fresh
        // character buffer.
        CStringData* pNewData = bll(GetData(strSrc));
        // Attach writes the pointer that bdc returns into the first 8 bytes of s, making it the
        // string's character pointer.
        Attach(s, pNewData);
        return s;
    }

    /// <summary>load string resource from the module that holds it.</summary>
    internal unsafe static int LoadString(cp* s, uint nID)
    {
        // FindResourceInstance asks bma for the module that holds nID.
        HINSTANCE__* hInstance = FindResourceInstance(nID);
        if (hInstance == null)
        {
            // A missing resource returns 0 and leaves s unchanged.
            return 0;
        }
        return blk(s, hInstance, nID);
    }

    /// <summary>
    /// Overwrites the first 8 bytes of s without releasing what was there, so it suits only new
    /// strings or data already released, as in Assign and ConstructCopy.
    /// </summary>
    internal unsafe static void Attach(cx* s, CStringData* pData)
    {
        *(long*)s = (long)bdc(pData);
    }

    internal unsafe static void SetLength(cx* s, int nNewLength)
    {
        // The new length is passed to blc unchanged; no check is made here against the buffer
        // size.
        blc(s, nNewLength);
    }

    /// <summary>assign string</summary>
    internal unsafe static cx* Assign(cx* s, char* pszSrc)
    {
        // s is returned so that the assignment can be chained.
        SetString(s, pszSrc);
        return s;
    }

    internal unsafe static HINSTANCE__* FindResourceInstance(uint nID)
    {
        // The second argument to bma is fixed at 0.
        return bma(nID, 0);
    }

    internal static void ThrowOutOfMemory()
    {
        // Passes 0x8007000E to bcs; nothing else happens here.
        bcs(unchecked((int)0x8007000E));
    }

    /// <summary>copies characters from one buffer to another.</summary>
    internal unsafe static void CopyChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
    {
        // Counts are 2-byte characters and are doubled to bytes for MemCopy: nDestLen 10 and
        // nChars 4 become 20 and 8. MemCopy's result is dropped, so a failure shows only through
        // errno and the invalid-parameter call.
        MemCopy((void*)pchDest, nDestLen * 2, (void*)pchSrc, (ulong)nChars * 2);
    }

    /// <summary>Copies the value of a null-terminated string into this string.</summary>
    internal unsafe static void SetString(cx* s, char* pszSrc)
    {
        // blx supplies the length of the null-terminated source, and blo then copies that many
        // characters into s.
        blo(s, pszSrc, blx(pszSrc));
    }

    /// <summary>copies data from one buffer to another.</summary>
    internal unsafe static int MemCopy(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        // A zero size returns 0 before either pointer is checked, so copying nothing to or from
        // null succeeds.
        if (_SourceSize == 0)
        {
            return 0;
        }
        // A null destination sets errno to 22, calls _invalid_parameter_noinfo and returns 22
        // without copying; a null source is handled the same way next.
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // Sizes are in bytes. A destination smaller than the source sets errno to 34 and copies
        // nothing; equal sizes pass, as in 8 into 8.
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // memmove copies correctly even when source and destination overlap.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    /// <summary>find string resource.</summary>
    internal unsafe static ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
    {
        // Strings are stored in blocks, and the block index is (id >> 4) + 1: id 35 gives 2 + 1 =
        // 3. FindResourceExW takes the type before the name, so 6 goes first and the block index
        // second, followed by wLanguage.
        HRSRC__* hrsrc = FindResourceExW(hInstance, 6L, (ulong)(uint)(ushort)((id >> 4) + 1u), wLanguage);
        if (hrsrc == null)
        {
            return null;
        }
        // bmb is given the full id, not just the block index, together with the found resource.
        return bmb(hInstance, hrsrc, id);
    }

    /// <summary>find string resource.</summary>
    internal unsafe static ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        // FindResourceW takes the name before the type, so the block index and 6 appear in the
        // reverse order from the language overload.
        HRSRC__* hrsrc = FindResourceW(hInstance, (ulong)(uint)(ushort)((id >> 4) + 1u), 6L);
        if (hrsrc == null)
        {
            return null;
        }
        return bmb(hInstance, hrsrc, id);
    }

    internal static int CheckErrno(int nError)
    {
        // 0 and 80 are passed through without calling bcs; any other value leads to one or more
        // bcs calls before nError is returned.
        switch (nError)
        {
            case 0:
            case 80:
                break;
            case 12:
                // errno 12 maps to 0x8007000E only.
                bcs(unchecked((int)0x8007000E));
                break;
            case 22:
            case 34:
                // For 22 or 34, 0x80070057 is passed to bcs first and then 0x8007000E.
                bcs(unchecked((int)0x80070057));
                bcs(unchecked((int)0x8007000E));
                break;
            default:
                // Any unlisted value passes all three codes to bcs in this order: 0x80004005,
                // 0x80070057, 0x8007000E.
                bcs(unchecked((int)0x80004005));
                bcs(unchecked((int)0x80070057));
                bcs(unchecked((int)0x8007000E));
                break;
        }
        // If bcs returns, the original errno value comes back unchanged.
        return nError;
    }

    /// <summary>copies characters from one buffer to another.</summary>
    internal unsafe static void CopyCharsChecked(char* _S1, ulong _N1, char* _S2, ulong _N)
    {
        // Unlike CopyChars, this copy goes through wmemcpy_s, and its result is passed to
        // CheckErrno, so failures reach bcs.
        CheckErrno(wmemcpy_s(_S1, _N1, _S2, _N));
    }

    internal unsafe static void DestroySequence(CDcmSequence* s)
    {
        // s is reinterpreted as CDicomInteropBase before being handed to cvv.
        cvv((CDicomInteropBase*)s);
    }

    /// <summary>returns a pointer to the lesser of two element values.</summary>
    internal unsafe static ulong* Min(ulong* _Left, ulong* _Right)
    {
        // Ties return _Left: with both values at 5, *_Right >= *_Left holds. The pointer is
        // returned, not the value.
        ulong* t = (*_Right >= *_Left) ? _Left : _Right;
        return t;
    }

    internal unsafe static CDcmDataSet* AssignDataSet(CDcmDataSet* s, CDcmDataSet* crSource)
    {
        // The source's IDcmDataSet is fetched through eqr and unwrapped before cvz runs on the
        // destination.
        IDcmDataSet t = UnwrapDcmDataSet(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)s);
        // The wrapper address is written into the first 8 bytes of s, which is where eqr is given
        // the source object to read from.
        WrapDcmDataSet(t, (void**)s);
        return s;
    }

    internal unsafe static IDcmDataSet UnwrapDcmDataSet(void* cpWrapper)
    {
        // cpWrapper must hold a handle stored by SetDcmDataSet.
        return GetDcmDataSet((db*)cpWrapper);
    }

    internal unsafe static IDcmSequence UnwrapDcmSequence(void* cpWrapper)
    {
        return GetDcmSequence((eo*)cpWrapper);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WrapDcmSequence(IDcmSequence clr, void** rpWrapper)
    {
        // Same allocate, store handle, free-on-exception pattern as the other Wrap methods, here
        // for IDcmSequence.
        eo* t = (eo*)@new(8ul);
        bool u = false;
        try {
            if ((nint)t != 0)
            {
                eo* v = SetDcmSequence(t, clr);
                u = true;
                *rpWrapper = v;
                return true;
            }
            else {
                *rpWrapper = null;
                u = true;
                return true;
            }
        }
        finally {
            if (!u)
            {
                delete((void*)t, 8ul);
            }
        }
    }

    [SecuritySafeCritical]
    internal unsafe static IDcmSequence GetDcmSequence(eo* pp)
    {
        // The handle read from pp must target an IDcmSequence, or the cast throws.
        return (IDcmSequence)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    internal unsafe static eo* SetDcmSequence(eo* pp, IDcmSequence dt)
    {
        *(long*)pp = (nint)GCHandle.Alloc(dt);
        // A new handle is created on every call and written over the first 8 bytes of pp.
        return pp;
    }

    [SecuritySafeCritical]
    internal unsafe static IDcmDataSet GetDcmDataSet(db* pp)
    {
        return (IDcmDataSet)GCHandle.FromIntPtr(new IntPtr(*(long*)pp)).Target;
    }

    /// <summary>passes along a null-terminated string as sbyte*.</summary>
    internal unsafe static sbyte* Forward(sbyte* _Ptr)
    {
        // Returns _Ptr unchanged, with no check for null.
        return _Ptr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dx* s, std.dx* _Right)
    {
        // For this iterator type CheckCompatible has an empty body, so only the addresses decide
        // equality.
        CheckCompatible(s, _Right);
        // Two iterators are equal when their stored element addresses match.
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// Steps by 8 bytes, the size of one double; the other iterator types below step by the size of
    /// their own element.
    /// </summary>
    internal unsafe static std.dx* Increment(std.dx* s)
    {
        *(long*)s = *(long*)s + 8L;
        return s;
    }

    internal unsafe static double* Dereference(std.dx* s)
    {
        // The first 8 bytes of the iterator are the element address, which is returned as a
        // pointer without any bounds check.
        return (double*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dw* s, std.dw* _Right)
    {
        CheckCompatible(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dw* Increment(std.dw* s)
    {
        *(long*)s = *(long*)s + 8L;
        return s;
    }

    internal unsafe static double* Dereference(std.dw* s)
    {
        return (double*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dv* s, std.dv* _Right)
    {
        CheckCompatible(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// float elements are 4 bytes, so the stored address moves by 4 per step.
    /// </summary>
    internal unsafe static std.dv* Increment(std.dv* s)
    {
        *(long*)s = *(long*)s + 4L;
        return s;
    }

    internal unsafe static float* Dereference(std.dv* s)
    {
        return (float*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.du* s, std.du* _Right)
    {
        CheckCompatible(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.du* Increment(std.du* s)
    {
        *(long*)s = *(long*)s + 8L;
        return s;
    }

    internal unsafe static ulong* Dereference(std.du* s)
    {
        return (ulong*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dt* s, std.dt* _Right)
    {
        CheckCompatible(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dt* Increment(std.dt* s)
    {
        *(long*)s = *(long*)s + 8L;
        return s;
    }

    internal unsafe static long* Dereference(std.dt* s)
    {
        return (long*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.ds* s, std.ds* _Right)
    {
        // This iterator type calls buj for its compatibility check instead of an empty
        // CheckCompatible; the later types use bum, bup, bus, buv, buy, bvb and bvl in the same
        // way.
        buj(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.ds* Increment(std.ds* s)
    {
        *(long*)s = *(long*)s + 4L;
        return s;
    }

    internal unsafe static uint* Dereference(std.ds* s)
    {
        return (uint*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dr* s, std.dr* _Right)
    {
        bum(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dr* Increment(std.dr* s)
    {
        *(long*)s = *(long*)s + 4L;
        return s;
    }

    internal unsafe static int* Dereference(std.dr* s)
    {
        return (int*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dp* s, std.dp* _Right)
    {
        bup(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dp* Increment(std.dp* s)
    {
        *(long*)s = *(long*)s + 4L;
        return s;
    }

    internal unsafe static int* Dereference(std.dp* s)
    {
        return (int*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dn* s, std.dn* _Right)
    {
        bus(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// Steps by 2 bytes for ushort elements; the short iterator below does the same.
    /// </summary>
    internal unsafe static std.dn* Increment(std.dn* s)
    {
        *(long*)s = *(long*)s + 2L;
        return s;
    }

    internal unsafe static ushort* Dereference(std.dn* s)
    {
        return (ushort*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dm* s, std.dm* _Right)
    {
        buv(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dm* Increment(std.dm* s)
    {
        *(long*)s = *(long*)s + 2L;
        return s;
    }

    internal unsafe static short* Dereference(std.dm* s)
    {
        return (short*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dl* s, std.dl* _Right)
    {
        buy(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// byte and sbyte elements are 1 byte, so the address advances by 1.
    /// </summary>
    internal unsafe static std.dl* Increment(std.dl* s)
    {
        *(long*)s = *(long*)s + 1L;
        return s;
    }

    internal unsafe static byte* Dereference(std.dl* s)
    {
        return (byte*)(*(long*)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dk* s, std.dk* _Right)
    {
        bvb(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dk* Increment(std.dk* s)
    {
        *(long*)s = *(long*)s + 1L;
        return s;
    }

    internal unsafe static sbyte* Dereference(std.dk* s)
    {
        return (sbyte*)(*(long*)s);
    }

    internal unsafe static std.dj* InitIterator(std.dj* s)
    {
        // s is handed to bve and then returned.
        bve(s);
        return s;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.dq* s, std.dq* _Right)
    {
        bvl(s, _Right);
        return (byte)(*(long*)s == *(long*)_Right ? 1 : 0) != 0;
    }

    internal unsafe static std.dq* Increment(std.dq* s)
    {
        *(long*)s = *(long*)s + 4L;
        return s;
    }

    internal unsafe static uint* Dereference(std.dq* s)
    {
        return (uint*)(*(long*)s);
    }

    internal unsafe static std.dx* Begin(std.en* s, std.dx* t)
    {
        // Forward only changes the pointer type so that the vector can be passed as a container
        // base.
        std.eq* x = Forward((std.eq*)s);
        // The vector's first 8 bytes are taken as the address of its first element, and the new
        // iterator starts there.
        ConstructIterator(t, (double*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.en* s, double* _Val)
    {
        // Appending is left to bsu; the Begin result obtained before the call is not updated here.
        bsu(s, _Val);
    }

    internal unsafe static std.dw* Begin(std.em* s, std.dw* t)
    {
        std.er* x = Forward((std.er*)s);
        ConstructIterator(t, (double*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.em* s, double* _Val)
    {
        bsw(s, _Val);
    }

    internal unsafe static std.dv* Begin(std.el* s, std.dv* t)
    {
        std.es* x = Forward((std.es*)s);
        ConstructIterator(t, (float*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.el* s, float* _Val)
    {
        bsy(s, _Val);
    }

    internal unsafe static std.du* Begin(std.ek* s, std.du* t)
    {
        std.et* x = Forward((std.et*)s);
        ConstructIterator(t, (ulong*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ek* s, ulong* _Val)
    {
        bta(s, _Val);
    }

    internal unsafe static std.dt* Begin(std.ej* s, std.dt* t)
    {
        std.eu* x = Forward((std.eu*)s);
        // For long, uint, int, ushort, short, byte and sbyte vectors, iterator setup goes through
        // bui, bul, buo, bur, buu, bux, bva and bvd instead of ConstructIterator.
        bui(t, (long*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ej* s, long* _Val)
    {
        btc(s, _Val);
    }

    internal unsafe static std.ds* Begin(std.ei* s, std.ds* t)
    {
        std.ev* x = Forward((std.ev*)s);
        bul(t, (uint*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ei* s, uint* _Val)
    {
        bte(s, _Val);
    }

    internal unsafe static std.dr* Begin(std.eh* s, std.dr* t)
    {
        std.ew* x = Forward((std.ew*)s);
        buo(t, (int*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.eh* s, int* _Val)
    {
        btg(s, _Val);
    }

    internal unsafe static std.dq* Begin(std.eg* s, std.dq* t)
    {
        std.ex* x = Forward((std.ex*)s);
        bvn(t, (uint*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.eg* s, uint* _Val)
    {
        bti(s, _Val);
    }

    internal unsafe static std.dp* Begin(std.ef* s, std.dp* t)
    {
        std.ey* x = Forward((std.ey*)s);
        bur(t, (int*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ef* s, int* _Val)
    {
        btk(s, _Val);
    }

    internal unsafe static std.dn* Begin(std.ee* s, std.dn* t)
    {
        std.ez* x = Forward((std.ez*)s);
        buu(t, (ushort*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ee* s, ushort* _Val)
    {
        btm(s, _Val);
    }

    internal unsafe static std.dm* Begin(std.ed* s, std.dm* t)
    {
        std.fa* x = Forward((std.fa*)s);
        bux(t, (short*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ed* s, short* _Val)
    {
        bto(s, _Val);
    }

    internal unsafe static std.dl* Begin(std.ec* s, std.dl* t)
    {
        std.fb* x = Forward((std.fb*)s);
        bva(t, (byte*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.ec* s, byte* _Val)
    {
        btq(s, _Val);
    }

    internal unsafe static std.dk* Begin(std.eb* s, std.dk* t)
    {
        std.fc* x = Forward((std.fc*)s);
        bvd(t, (sbyte*)(*(long*)s), (std._Container_base0*)x);
        return t;
    }

    internal unsafe static void PushBack(std.eb* s, sbyte* _Val)
    {
        bts(s, _Val);
    }

    internal unsafe static std.dj* GetIterator(std.ea* s, std.dj* t)
    {
        // bvo runs on s viewed as std.eg, and its result, with s as the container, fills t through
        // bvi.
        bvi(t, bvo((std.eg*)s), (std._Container_base0*)s);
        return t;
    }

    internal unsafe static sbyte* Allocate(std.cy* _Al, ulong* _Count)
    {
        // The count is read through _Count and passed to bxo by value.
        return bxo(_Al, *_Count);
    }

    internal unsafe static std.eq* Forward(std.eq* _Val)
    {
        return _Val;
    }

    internal unsafe static std.er* Forward(std.er* _Val)
    {
        return _Val;
    }

    internal unsafe static std.es* Forward(std.es* _Val)
    {
        return _Val;
    }

    internal unsafe static std.et* Forward(std.et* _Val)
    {
        return _Val;
    }

    internal unsafe static std.eu* Forward(std.eu* _Val)
    {
        return _Val;
    }

    internal unsafe static std.ev* Forward(std.ev* _Val)
    {
        return _Val;
    }

    internal unsafe static std.ew* Forward(std.ew* _Val)
    {
        return _Val;
    }

    internal unsafe static std.ex* Forward(std.ex* _Val)
    {
        return _Val;
    }

    internal unsafe static std.ey* Forward(std.ey* _Val)
    {
        return _Val;
    }

    internal unsafe static std.ez* Forward(std.ez* _Val)
    {
        return _Val;
    }

    internal unsafe static std.fa* Forward(std.fa* _Val)
    {
        return _Val;
    }

    internal unsafe static std.fb* Forward(std.fb* _Val)
    {
        return _Val;
    }

    internal unsafe static std.fc* Forward(std.fc* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns long.MaxValue, 9223372036854775807.
    /// </summary>
    internal static long GetMaxValue()
    {
        return long.MaxValue;
    }

    /// <summary>
    /// Empty body, so callers that check compatibility through it get no check at all.
    /// </summary>
    internal unsafe static void CheckCompatible(std.dx* s, std.dx* _Right)
    {
    }

    internal unsafe static long Difference(std.dx* s, std.dx* _Right)
    {
        CheckCompatible(s, _Right);
        // The subtraction happens before the shift, so the byte distance is divided by 8:
        // addresses 0x1030 and 0x1000 are 48 bytes apart, which gives 6 doubles.
        return (*(long*)s) - ((*(long*)_Right)) >> 3;
    }

    internal unsafe static std.dx* ConstructIterator(std.dx* s, double* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)s = (long)_Parg;
        cqc((std._Iterator_base0*)s, (void*)_Pvector);
        return s;
    }

    internal unsafe static void CheckCompatible(std.dw* s, std.dw* _Right)
    {
    }

    internal unsafe static long Difference(std.dw* s, std.dw* _Right)
    {
        CheckCompatible(s, _Right);
        return (*(long*)s) - ((*(long*)_Right)) >> 3;
    }

    internal unsafe static std.dw* ConstructIterator(std.dw* s, double* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)s = (long)_Parg;
        cqc((std._Iterator_base0*)s, (void*)_Pvector);
        return s;
    }

    internal unsafe static void CheckCompatible(std.dv* s, std.dv* _Right)
    {
    }

    internal unsafe static long Difference(std.dv* s, std.dv* _Right)
    {
        CheckCompatible(s, _Right);
        // float elements are 4 bytes, so the byte distance is shifted by 2: a 12-byte gap gives 3.
        return (*(long*)s) - ((*(long*)_Right)) >> 2;
    }

    internal unsafe static std.dv* ConstructIterator(std.dv* s, float* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)s = (long)_Parg;
        cqc((std._Iterator_base0*)s, (void*)_Pvector);
        return s;
    }

    internal unsafe static void CheckCompatible(std.du* s, std.du* _Right)
    {
    }

    internal unsafe static long Difference(std.du* s, std.du* _Right)
    {
        CheckCompatible(s, _Right);
        // ulong elements are 8 bytes, so the byte distance is shifted by 3.
        return (*(long*)s) - ((*(long*)_Right)) >> 3;
    }

    internal unsafe static std.du* ConstructIterator(std.du* s, ulong* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)s = (long)_Parg;
        cqc((std._Iterator_base0*)s, (void*)_Pvector);
        return s;
    }

    /// <summary>
    /// Empty like the other CheckCompatible overloads, so comparing long iterators depends only on
    /// their addresses.
    /// </summary>
    internal unsafe static void CheckCompatible(std.dt* s, std.dt* _Right)
    {
    }
    #endregion
}
