using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

internal partial class Module1
{
    /// <summary>
    /// Reads the root-block pointer from the wrapper's first eight bytes, resolves it to the
    /// managed DirectorySource and returns that object's answer unchanged. The five DirectorySource
    /// methods that follow start with the same dereference-then-resolve step, so self must already
    /// hold a non-null root made by CreateDirectorySourceWrapper.
    /// </summary>
    internal static unsafe int GetGreaterOpenedZoomlevelIndex(CDirectorySource* self)
    {
        return GetDirectorySource(*(void**)self).GetGreaterOpenedZoomlevelIndex();
    }

    /// <summary>
    /// U1 marshals the managed bool as a single byte, 0 or 1, so the native side must declare a
    /// one-byte bool return.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PreLoadNextChunk(CDirectorySource* self, int FocusId, int Zoomlevel)
    {
        // FocusId and Zoomlevel pass through without any range check here; whatever limits apply
        // are enforced by the managed PreLoadNextChunk.
        return GetDirectorySource(*(void**)self).PreLoadNextChunk(FocusId, Zoomlevel);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetIsValidSlideSize(CDirectorySource* self)
    {
        // Reports the managed object's own judgement of the slide size, which callers can consult
        // before trusting the value from GetSlideSize.
        return GetDirectorySource(*(void**)self).GetIsValidSlideSize();
    }

    internal static unsafe ulong GetSlideSize(CDirectorySource* self)
    {
        // Returns the managed ulong as is, so the full 64-bit range reaches native code without
        // narrowing.
        return GetDirectorySource(*(void**)self).GetSlideSize();
    }

    internal static unsafe char* GetSlideUID(CDirectorySource* self)
    {
        // The managed slide UID goes through eal with 0 as its second argument, and the resulting
        // char pointer is returned here without further copying.
        return eal(GetDirectorySource(*(void**)self).GetSlideUID(), 0);
    }

    internal static unsafe void SetPreReading(CDirectorySource* self, [MarshalAs(UnmanagedType.U1)] bool IsTurnedOn)
    {
        // Writes the flag straight to the managed IsPreReading property; the native argument
        // arrives as a one-byte bool because of the U1 marshalling on the parameter.
        GetDirectorySource(*(void**)self).IsPreReading = IsTurnedOn;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDirectorySourceWrapper(_fenlaVik.DirectorySource clr, void** rpWrapper)
    {
        // Allocates the eight-byte root block that will hold exactly one GCHandle value stored as
        // a long; a null allocation is tolerated and produces a null wrapper rather than an
        // exception here.
        gx* root = (gx*)@new(8ul);
        // constructed becomes true only after InitDirectorySourceRoot returns, so if that call
        // throws (for example if GCHandle.Alloc fails) the finally block deletes the block instead
        // of leaking it, and the exception still propagates to the caller.
        bool constructed = false;
        gx* wrapper;
        try
        {
            wrapper = (root != null) ? InitDirectorySourceRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        // Returns true on every path that reaches here, including the null-allocation case, so the
        // result does not signal a null wrapper; only the value written to *rpWrapper does.
        return true;
    }

    /// <summary>
    /// cpWrapper is the root block itself, meaning the value stored in a wrapper's first eight
    /// bytes, not the wrapper's own address; passing the wrapper address would reinterpret the
    /// wrong memory as a handle.
    /// </summary>
    internal static unsafe _fenlaVik.DirectorySource GetDirectorySource(void* cpWrapper)
    {
        return ResolveDirectorySourceRoot(((gx*)cpWrapper));
    }

    /// <summary>
    /// Same allocate, initialise and delete-on-throw sequence as CreateDirectorySourceWrapper,
    /// storing a handle to a WSIAnnotations object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateWSIAnnotationsWrapper(_fenlaVik.WSIAnnotations clr, void** rpWrapper)
    {
        gw* root = (gw*)@new(8ul);
        bool constructed = false;
        gw* wrapper;
        try
        {
            wrapper = (root != null) ? InitWSIAnnotationsRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe gw* InitWSIAnnotationsRoot(gw* root, _fenlaVik.WSIAnnotations clr)
    {
        // GCHandle.Alloc without a type argument creates a Normal handle, which keeps clr
        // reachable by the garbage collector until FreeRoot calls Free; the handle's IntPtr is
        // then stored as a 64-bit integer in the block's only slot.
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    /// <summary>
    /// Reverses InitDirectorySourceRoot by rebuilding the IntPtr from the stored long, converting
    /// it back to a GCHandle and casting Target. A slot zeroed by FreeRoot makes the GCHandle
    /// conversion throw, and a handle that points to a different managed type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.DirectorySource ResolveDirectorySourceRoot(gx* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.DirectorySource)handle.Target);
    }

    internal static unsafe gx* InitDirectorySourceRoot(gx* root, _fenlaVik.DirectorySource clr)
    {
        // Every Init*Root in this class follows this pattern: one Normal GCHandle per call, stored
        // in the first eight bytes of root, and root returned so that Create*Wrapper can hand it
        // out.
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe void DestroyFileTarget(CFileTarget* self)
    {
        // Tears down through crj, viewing the object as an INativeTarget, rather than calling
        // DestroyInteropBase directly as the writer and data wrappers do.
        crj(((INativeTarget*)self));
    }

    internal static unsafe CFileTarget* AssignFileTarget(CFileTarget* self, CFileTarget* crSource)
    {
        // Order matters here. The managed FileTarget is fetched from crSource before self's handle
        // is released, so assigning a wrapper to itself still finds its object. A new handle is
        // then written into self's slot, leaving self and crSource with separate handles to the
        // same managed object.
        _fenlaVik.FileTarget source = cse(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        // The bool result is ignored; a failed root allocation leaves self's slot null, so later
        // reads through self find no managed object.
        CreateFileTargetWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateFileTargetWrapper(_fenlaVik.FileTarget clr, void** rpWrapper)
    {
        gt* root = (gt*)@new(8ul);
        bool constructed = false;
        gt* wrapper;
        try
        {
            wrapper = (root != null) ? InitFileTargetRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe gt* InitFileTargetRoot(gt* root, _fenlaVik.FileTarget clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CDicomInteropBase* InitInteropBase(CDicomInteropBase* self)
    {
        *((long*)self) = 0;
        return self;
    }

    internal static unsafe void DestroyInteropBase(CDicomInteropBase* self)
    {
        // Releasing on destruction frees the GCHandle; without this step the Normal handle would
        // keep the managed object reachable indefinitely.
        ReleaseClrPointer(self);
    }

    internal static unsafe void SetClrPointer(CDicomInteropBase* self, void* pClr)
    {
        // Releases any existing root first so that replacing the pointer does not leave the old
        // handle allocated. pClr is then stored as is and will later be freed as a handle and
        // deleted as an eight-byte block, so it must come from an Init*Root path.
        if ((*((long*)self) != default(long)))
        {
            ReleaseClrPointer(self);
        }
        *((long*)self) = ((long)pClr);
    }

    internal static unsafe void* GetClrPointer(CDicomInteropBase* self)
    {
        // GetClrPointer and GetClrPointerConst both return the stored root pointer; null means no
        // managed object is bound.
        return *((void**)self);
    }

    internal static unsafe void* GetClrPointerConst(CDicomInteropBase* self)
    {
        return *((void**)self);
    }

    internal static unsafe void DeletePointer(void* Ptr)
    {
        eex(Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseClrPointer(CDicomInteropBase* self)
    {
        // Returns false without changing anything when no root is bound, so a second release is a
        // no-op. Otherwise DeleteRoot with flag 1 frees both the handle and the block, and the
        // slot is zeroed so that later reads see null.
        gy* root = *((gy**)self);
        if ((root == null))
        {
            return false;
        }
        DeleteRoot(root, 1u);
        *((long*)self) = 0;
        return true;
    }

    internal static unsafe void* DeleteRoot(gy* root, uint flags)
    {
        // The handle is freed before the block is deleted because FreeRoot reads the handle from
        // the block's memory.
        FreeRoot(root);
        // Only bit 0 of flags is tested. Flags of 1 or 3 free the handle and delete the block;
        // flags of 0 or 2 free the handle but leave the zeroed block allocated. The pointer is
        // returned in both cases, even after its memory has been deleted, so callers must not
        // dereference it.
        if (((flags & 1u) != default(uint)))
        {
            delete(((void*)root), 8ul);
        }
        return ((void*)root);
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeRoot(gy* root)
    {
        // GCHandle.Free releases the handle so the managed object can be collected once nothing
        // else refers to it. Zeroing the slot afterwards makes any later resolve of this block
        // fail on a zero handle rather than reuse a freed one.
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        handle.Free();
        *((long*)root) = 0;
    }

    internal static unsafe void DestroyDicomWSIWriter(CDicomWSIWriter* self)
    {
        // The writer and the three data wrappers below all share this teardown: cast to the
        // interop base and release its single handle.
        DestroyInteropBase(((CDicomInteropBase*)self));
    }

    internal static unsafe void DestroyWSISingleImageBase(CWSISingleImageBase* self)
    {
        // Single-image wrappers tear down through dxe on the CWSIImageBase view; the label and
        // overview destroyers below delegate here.
        dxe(((CWSIImageBase*)self));
    }

    /// <summary>
    /// Copy construction and assignment both call crt with the same arguments, so at this level
    /// they behave identically.
    /// </summary>
    internal static unsafe CWSISingleImageBase* CopyWSISingleImageBase(CWSISingleImageBase* self, CWSISingleImageBase* source)
    {
        crt(((CWSIImageBase*)self), ((CWSIImageBase*)source));
        return self;
    }

    internal static unsafe CWSISingleImageBase* AssignWSISingleImageBase(CWSISingleImageBase* self, CWSISingleImageBase* source)
    {
        crt(((CWSIImageBase*)self), ((CWSIImageBase*)source));
        return self;
    }

    internal static unsafe void DestroyWSILabelImage(CWSILabelImage* self)
    {
        DestroyWSISingleImageBase(((CWSISingleImageBase*)self));
    }

    internal static unsafe void DestroyWSIOverviewImage(CWSIOverviewImage* self)
    {
        DestroyWSISingleImageBase(((CWSISingleImageBase*)self));
    }

    internal static unsafe void DestroyWholeSlideMicroscopyImageData(CWholeSlideMicroscopyImageData* self)
    {
        DestroyInteropBase(((CDicomInteropBase*)self));
    }

    internal static unsafe void DestroyPixelMeasuresData(CPixelMeasuresData* self)
    {
        DestroyInteropBase(((CDicomInteropBase*)self));
    }

    internal static unsafe void DestroyFunctionalGroupsData(CFunctionalGroupsData* self)
    {
        DestroyInteropBase(((CDicomInteropBase*)self));
    }

    internal static unsafe CDicomWSIWriter* AssignDicomWSIWriter(CDicomWSIWriter* self, CDicomWSIWriter* crSource)
    {
        // Same fetch-then-release-then-wrap order as AssignFileTarget, using csh to obtain the
        // managed DicomWSIWriter.
        _fenlaVik.DicomWSIWriter source = csh(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateDicomWSIWriterWrapper(source, ((void**)self));
        return self;
    }

    internal static unsafe int CancelWriter(CDicomWSIWriter* self)
    {
        // Maps the stored pointer through csh to the managed writer and calls Cancel. The 0
        // returned is constant and carries no result from Cancel; an exception thrown by Cancel
        // propagates instead.
        csh(*((void**)self)).Cancel();
        return default(int);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDicomWSIWriterWrapper(_fenlaVik.DicomWSIWriter clr, void** rpWrapper)
    {
        gr* root = (gr*)@new(8ul);
        bool constructed = false;
        gr* wrapper;
        try
        {
            wrapper = (root != null) ? InitDicomWSIWriterRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    /// <summary>
    /// Like GetDirectorySource, each of these four getters expects the root block pointer and casts
    /// it to the matching root type before resolving.
    /// </summary>
    internal static unsafe _fenlaVik.LocalizerInitData GetLocalizerInitData(void* cpWrapper)
    {
        return ResolveLocalizerInitDataRoot(((hl*)cpWrapper));
    }

    internal static unsafe _fenlaVik.WholeSlideMicroscopyImageData GetWholeSlideMicroscopyImageData(void* cpWrapper)
    {
        return ResolveWholeSlideMicroscopyImageDataRoot(((hk*)cpWrapper));
    }

    internal static unsafe _fenlaVik.PixelMeasuresData GetPixelMeasuresData(void* cpWrapper)
    {
        return ResolvePixelMeasuresDataRoot(((hj*)cpWrapper));
    }

    internal static unsafe _fenlaVik.FunctionalGroupsData GetFunctionalGroupsData(void* cpWrapper)
    {
        return ResolveFunctionalGroupsDataRoot(((hi*)cpWrapper));
    }

    /// <summary>
    /// Same allocate, initialise and delete-on-throw sequence as the other Create*Wrapper methods,
    /// for WSILabelImage; the overview, zoom and localizer variants below differ only in the
    /// managed type and the root type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateWSILabelImageWrapper(_fenlaVik.WSILabelImage clr, void** rpWrapper)
    {
        hh* root = (hh*)@new(8ul);
        bool constructed = false;
        hh* wrapper;
        try
        {
            wrapper = (root != null) ? InitWSILabelImageRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateWSIOverviewImageWrapper(_fenlaVik.WSIOverviewImage clr, void** rpWrapper)
    {
        hg* root = (hg*)@new(8ul);
        bool constructed = false;
        hg* wrapper;
        try
        {
            wrapper = (root != null) ? InitWSIOverviewImageRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe void EchoTarget(d.__l3.gz* self, void* pClr, INativeTarget* Target)
    {
        // self is not read. The target comes from the Target wrapper's stored pointer via cts, the
        // writer from pClr via csh, and C_EchoSCU then runs on the writer with that target.
        _fenlaVik.DicomNodeTarget target = cts(GetClrPointer(((CDicomInteropBase*)Target)));
        csh(pClr).C_EchoSCU(target);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateWSIZoomImageWrapper(_fenlaVik.WSIZoomImage clr, void** rpWrapper)
    {
        hf* root = (hf*)@new(8ul);
        bool constructed = false;
        hf* wrapper;
        try
        {
            wrapper = (root != null) ? InitWSIZoomImageRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe _fenlaVik.WSIZoomImage GetWSIZoomImage(void* cpWrapper)
    {
        return ResolveWSIZoomImageRoot(((hf*)cpWrapper));
    }

    /// <summary>
    /// Resolves through ResolveTargetRoot, which casts to the ITarget interface, so any managed
    /// class implementing it is accepted here.
    /// </summary>
    internal static unsafe _fenlaVik.ITarget GetTarget(void* cpWrapper)
    {
        return ResolveTargetRoot(((he*)cpWrapper));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateWSILocalizerImageWrapper(_fenlaVik.WSILocalizerImage clr, void** rpWrapper)
    {
        hd* root = (hd*)@new(8ul);
        bool constructed = false;
        hd* wrapper;
        try
        {
            wrapper = (root != null) ? InitWSILocalizerImageRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe void WaitForLocalizer(j.__l3.hc* self, void* pClr)
    {
        // self is not read; the call goes straight to WaitForLocalizer on the managed writer
        // resolved from pClr via csh.
        csh(pClr).WaitForLocalizer();
    }

    internal static unsafe ATL.cp* ConstructAtlObject(ATL.cp* self)
    {
        blj(((ATL.cx*)self), blb());
        return self;
    }

    /// <summary>
    /// Identity forward: this method and every other Forward* method here return their argument
    /// unchanged, with no copy or conversion.
    /// </summary>
    internal static unsafe CCommonWSIMetadata* ForwardCommonWSIMetadata(CCommonWSIMetadata* _Arg)
    {
        return _Arg;
    }

    internal static unsafe float* ForwardFloat(float* _Arg)
    {
        return _Arg;
    }

    internal static unsafe byte** ForwardBytePointer(byte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe CLocalizerInitData** ForwardLocalizerInitData(CLocalizerInitData** _Arg)
    {
        return _Arg;
    }

    internal static unsafe d.__l3.gz* ForwardEchoCallback(d.__l3.gz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe k.__l3.ha* ForwardCallbackHa(k.__l3.ha* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CWSILabelImage* ForwardWSILabelImage(CWSILabelImage* _Arg)
    {
        return _Arg;
    }

    internal static unsafe _fenlaVik.WSILabelImage GetWSILabelImage(void* cpWrapper)
    {
        return ResolveWSILabelImageRoot(((hh*)cpWrapper));
    }

    internal static unsafe l.__l3.hb* ForwardCallbackHb(l.__l3.hb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CWSIOverviewImage* ForwardWSIOverviewImage(CWSIOverviewImage* _Arg)
    {
        return _Arg;
    }

    internal static unsafe _fenlaVik.WSIOverviewImage GetWSIOverviewImage(void* cpWrapper)
    {
        return ResolveWSIOverviewImageRoot(((hg*)cpWrapper));
    }

    internal static unsafe CWSIZoomImage* ForwardWSIZoomImage(CWSIZoomImage* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* ForwardUInt(uint* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool** ForwardBoolPointer(bool** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int** ForwardIntPointer(int** _Arg)
    {
        return _Arg;
    }

    internal static unsafe DicomInteropDefines.CNativeCallbackInMemory** ForwardNativeCallback(DicomInteropDefines.CNativeCallbackInMemory** _Arg)
    {
        return _Arg;
    }

    internal static unsafe j.__l3.hc* ForwardLocalizerCallback(j.__l3.hc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ImageBufferHandler.CSeStreamBuffer* ForwardStreamBuffer(ImageBufferHandler.CSeStreamBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe hd* InitWSILocalizerImageRoot(hd* root, _fenlaVik.WSILocalizerImage clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.ITarget ResolveTargetRoot(he* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        // Casting to an interface lets any implementing type resolve here, whereas the other
        // resolvers require the named class or a subclass of it.
        return ((_fenlaVik.ITarget)handle.Target);
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.WSIZoomImage ResolveWSIZoomImageRoot(hf* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.WSIZoomImage)handle.Target);
    }

    internal static unsafe hf* InitWSIZoomImageRoot(hf* root, _fenlaVik.WSIZoomImage clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe hg* InitWSIOverviewImageRoot(hg* root, _fenlaVik.WSIOverviewImage clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe hh* InitWSILabelImageRoot(hh* root, _fenlaVik.WSILabelImage clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.FunctionalGroupsData ResolveFunctionalGroupsDataRoot(hi* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.FunctionalGroupsData)handle.Target);
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.PixelMeasuresData ResolvePixelMeasuresDataRoot(hj* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.PixelMeasuresData)handle.Target);
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.WholeSlideMicroscopyImageData ResolveWholeSlideMicroscopyImageDataRoot(hk* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.WholeSlideMicroscopyImageData)handle.Target);
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.LocalizerInitData ResolveLocalizerInitDataRoot(hl* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.LocalizerInitData)handle.Target);
    }

    internal static unsafe gr* InitDicomWSIWriterRoot(gr* root, _fenlaVik.DicomWSIWriter clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.WSIOverviewImage ResolveWSIOverviewImageRoot(hg* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.WSIOverviewImage)handle.Target);
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.WSILabelImage ResolveWSILabelImageRoot(hh* root)
    {
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.WSILabelImage)handle.Target);
    }

    internal static unsafe int ClearVariant(ATL.CComVariant* self)
    {
        // Treats the CComVariant as the raw tagVARIANT at the same address and returns
        // VariantClear's HRESULT to the caller.
        return VariantClear(((tagVARIANT*)self));
    }

    internal static unsafe void DestroyVariant(ATL.CComVariant* self)
    {
        // The HRESULT from ClearVariant is ignored, so destruction does not report whether
        // clearing succeeded.
        ClearVariant(self);
    }

    internal static unsafe CLocalizerInitData* AssignLocalizerInitData(CLocalizerInitData* self, CLocalizerInitData* crSource)
    {
        // Same fetch-then-release-then-wrap order as AssignFileTarget; because the managed object
        // is resolved before self is released, self-assignment still works.
        _fenlaVik.LocalizerInitData source = GetLocalizerInitData(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateLocalizerInitDataWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateLocalizerInitDataWrapper(_fenlaVik.LocalizerInitData clr, void** rpWrapper)
    {
        hl* root = (hl*)@new(8ul);
        bool constructed = false;
        hl* wrapper;
        try
        {
            wrapper = (root != null) ? InitLocalizerInitDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe hl* InitLocalizerInitDataRoot(hl* root, _fenlaVik.LocalizerInitData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CPatientName* AssignPatientName(CPatientName* self, CPatientName* crSource)
    {
        // Same ordering as the other Assign* methods, resolving the managed PN through
        // GetPatientName before self's handle is freed.
        _fenlaVik.PN source = GetPatientName(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreatePatientNameWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreatePatientNameWrapper(_fenlaVik.PN clr, void** rpWrapper)
    {
        hm* root = (hm*)@new(8ul);
        bool constructed = false;
        hm* wrapper;
        try
        {
            wrapper = (root != null) ? InitPatientNameRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe _fenlaVik.PN GetPatientName(void* cpWrapper)
    {
        return ResolvePatientNameRoot(((hm*)cpWrapper));
    }

    [System.Security.SecuritySafeCritical()]
    internal static unsafe _fenlaVik.PN ResolvePatientNameRoot(hm* root)
    {
        // Same reverse path as ResolveDirectorySourceRoot: a zeroed slot makes the handle
        // conversion throw, and a mismatched type makes the cast throw.
        IntPtr pointer = new IntPtr(*((long*)root));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        return ((_fenlaVik.PN)handle.Target);
    }

    internal static unsafe hm* InitPatientNameRoot(hm* root, _fenlaVik.PN clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CPixelMeasuresData* AssignPixelMeasuresData(CPixelMeasuresData* self, CPixelMeasuresData* crSource)
    {
        // Same fetch-then-release-then-wrap order; the bool from CreatePixelMeasuresDataWrapper is
        // ignored here as well.
        _fenlaVik.PixelMeasuresData source = GetPixelMeasuresData(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreatePixelMeasuresDataWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreatePixelMeasuresDataWrapper(_fenlaVik.PixelMeasuresData clr, void** rpWrapper)
    {
        hj* root = (hj*)@new(8ul);
        bool constructed = false;
        hj* wrapper;
        try
        {
            wrapper = (root != null) ? InitPixelMeasuresDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe hj* InitPixelMeasuresDataRoot(hj* root, _fenlaVik.PixelMeasuresData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CSpecimenCommonData* AssignSpecimenCommonData(CSpecimenCommonData* self, CSpecimenCommonData* crSource)
    {
        // The managed SpecimenCommonData is obtained through bjq, and the release and re-wrap
        // follow in the same order as the other Assign* methods.
        _fenlaVik.SpecimenCommonData source = bjq(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateSpecimenCommonDataWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateSpecimenCommonDataWrapper(_fenlaVik.SpecimenCommonData clr, void** rpWrapper)
    {
        dc* root = (dc*)@new(8ul);
        bool constructed = false;
        dc* wrapper;
        try
        {
            wrapper = (root != null) ? InitSpecimenCommonDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe dc* InitSpecimenCommonDataRoot(dc* root, _fenlaVik.SpecimenCommonData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CFunctionalGroupsData* AssignFunctionalGroupsData(CFunctionalGroupsData* self, CFunctionalGroupsData* crSource)
    {
        _fenlaVik.FunctionalGroupsData source = GetFunctionalGroupsData(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateFunctionalGroupsDataWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateFunctionalGroupsDataWrapper(_fenlaVik.FunctionalGroupsData clr, void** rpWrapper)
    {
        hi* root = (hi*)@new(8ul);
        bool constructed = false;
        hi* wrapper;
        try
        {
            wrapper = (root != null) ? InitFunctionalGroupsDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe hi* InitFunctionalGroupsDataRoot(hi* root, _fenlaVik.FunctionalGroupsData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CWholeSlideMicroscopyImageCommonData* AssignWholeSlideMicroscopyImageCommonData(CWholeSlideMicroscopyImageCommonData* self, CWholeSlideMicroscopyImageCommonData* crSource)
    {
        // The managed object is obtained through bjn before self is released, so self-assignment
        // still finds it.
        _fenlaVik.WholeSlideMicroscopyImageCommonData source = bjn(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateWholeSlideMicroscopyImageCommonDataWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateWholeSlideMicroscopyImageCommonDataWrapper(_fenlaVik.WholeSlideMicroscopyImageCommonData clr, void** rpWrapper)
    {
        df* root = (df*)@new(8ul);
        bool constructed = false;
        df* wrapper;
        try
        {
            wrapper = (root != null) ? InitWholeSlideMicroscopyImageCommonDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe df* InitWholeSlideMicroscopyImageCommonDataRoot(df* root, _fenlaVik.WholeSlideMicroscopyImageCommonData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe CEnhancedGeneralEquipmentData* AssignEnhancedGeneralEquipmentData(CEnhancedGeneralEquipmentData* self, CEnhancedGeneralEquipmentData* crSource)
    {
        // The managed object is obtained through bjo before self is released, so self-assignment
        // still finds it.
        _fenlaVik.EnhancedGeneralEquipmentData source = bjo(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateEnhancedGeneralEquipmentDataWrapper(source, ((void**)self));
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateEnhancedGeneralEquipmentDataWrapper(_fenlaVik.EnhancedGeneralEquipmentData clr, void** rpWrapper)
    {
        de* root = (de*)@new(8ul);
        bool constructed = false;
        de* wrapper;
        try
        {
            wrapper = (root != null) ? InitEnhancedGeneralEquipmentDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe de* InitEnhancedGeneralEquipmentDataRoot(de* root, _fenlaVik.EnhancedGeneralEquipmentData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe COpticalPathsCommonData* AssignOpticalPathsCommonData(COpticalPathsCommonData* self, COpticalPathsCommonData* crSource)
    {
        // The managed object is obtained through bjp before self is released, so self-assignment
        // still finds it.
        _fenlaVik.OpticalPathsCommonData source = bjp(GetClrPointerConst(((CDicomInteropBase*)crSource)));
        ReleaseClrPointer(((CDicomInteropBase*)self));
        CreateOpticalPathsCommonDataWrapper(source, ((void**)self));
        return self;
    }

    internal static unsafe int SetSegmentedLinearPalette(COpticalPathsCommonData* self, int OrdinalNumber, ushort Red, ushort Green, ushort Blue)
    {
        // Resolves the managed OpticalPathsCommonData through bjp and passes the ordinal and the
        // 16-bit red, green and blue values through unchanged; the 0 returned is constant.
        bjp(*((void**)self)).SetSegmentedLinearPalette(OrdinalNumber, Red, Green, Blue);
        return default(int);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateOpticalPathsCommonDataWrapper(_fenlaVik.OpticalPathsCommonData clr, void** rpWrapper)
    {
        dd* root = (dd*)@new(8ul);
        bool constructed = false;
        dd* wrapper;
        try
        {
            wrapper = (root != null) ? InitOpticalPathsCommonDataRoot(root, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)root, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe void PushBackColor(std.hp* self, DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _Val)
    {
        dgh(self, _Val);
    }

    internal static unsafe void DestroyColorVector(std.hp* self)
    {
        dgk(self);
    }

    /// <summary>
    /// The tag argument is never read and only selects this overload. The allocator part is
    /// initialised first, which does nothing, and then dgp runs on the same address viewed as
    /// std.ht.
    /// </summary>
    internal static unsafe std.hq* InitColorVectorStorage(std.hq* self, std._Zero_then_variadic_args_t tag)
    {
        InitColorAllocator(((std.hs*)self));
        dgp(((std.ht*)self));
        return self;
    }

    internal static unsafe dd* InitOpticalPathsCommonDataRoot(dd* root, _fenlaVik.OpticalPathsCommonData clr)
    {
        IntPtr handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(clr));
        *((long*)root) = handle.ToInt64();
        return root;
    }

    internal static unsafe DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* ForwardColor(DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Empty body: the range holds plain enum values, so nothing needs to run for each element
    /// before the storage is released.
    /// </summary>
    internal static unsafe void DestroyColorRange(DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _First, DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _Last, std.hs* _Al)
    {
    }

    internal static unsafe std.hs* GetColorAllocator(std.hp* self)
    {
        return dgz(((std.hq*)self));
    }

    internal static unsafe void DeallocateColors(std.hs* self, DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _Ptr, ulong _Count)
    {
        // The byte size is the count times 4, the size of one enum element as written by
        // ConstructColor. For example, _Count 3 passes 12 bytes to bxg, so the count must match
        // the one used for the allocation.
        bxg(((void*)_Ptr), (_Count * 4ul));
    }

    internal static unsafe std.hs* InitColorAllocator(std.hs* self)
    {
        // The allocator holds no state that needs setting, so initialisation just returns self.
        return self;
    }

    internal static unsafe void ConstructColor(DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _Obj, DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* value)
    {
        // The branch depends on cqa(). When it is true, the value is forwarded to dhh at the
        // address dhg(_Obj). Otherwise @new with an address argument reuses dhg(_Obj) as four
        // bytes of storage, and the integer behind the enum value is copied into it.
        if (cqa())
        {
            DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* forwarded = ForwardColor(value);
            dhh(dhg(_Obj), forwarded);
        }
        else
        {
            void* storage = @new(4ul, ((void*)dhg(_Obj)));
            DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* source = ForwardColor(value);
            *((int*)storage) = *((int*)source);
        }
    }

    internal static unsafe DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* AllocateColors(std.hs* _Al, ulong* _Count)
    {
        // _Count is read through its pointer and passed to dhr as an element count; the multiply
        // by 4 appears only on the deallocation side.
        return dhr(_Al, *_Count);
    }

    internal static unsafe DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* UnfancyColor(DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* _Ptr)
    {
        // Returns the pointer unchanged; for a plain pointer there is nothing to unwrap.
        return _Ptr;
    }
}
