/*
 * Pointer-level helpers for native containers, character buffers and managed-object handles,
 * written as static members of Module1. Most methods reinterpret a pointer as another type, return
 * their argument, or forward to another helper, so control usually passes through two or three of
 * them before any memory is read or written. Container elements are reached through a base pointer
 * kept in the container's first 8 bytes, using 8-byte and 32-byte strides. Capacity growth adds
 * half the old capacity. Managed WholeSlideMicroscopyImageData and WSIAnnotations objects are kept
 * alive by a GCHandle whose integer value sits in the first 8 bytes of a small native block, and
 * they are later recovered from that block.
 */
using System;

using System.Runtime.InteropServices;
using _fenlaVik;
using DicomInteropDefines;
using msclr;

internal partial class Module1
{
    /// <summary>
    /// Copies the 4-byte value at value into _Ptr by way of dhh; the allocator argument is not
    /// read.
    /// </summary>
    internal static unsafe void dgw(std.hs* allocator, ESNOMEDMicroscopyIlluminatorAndSensorColors* _Ptr, ESNOMEDMicroscopyIlluminatorAndSensorColors* value)
    {
        dhh(_Ptr, dgl(value));
    }

    /// <summary>
    /// Dereferences the iterator slot to get the element pointer it holds.
    /// </summary>
    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dgx(ESNOMEDMicroscopyIlluminatorAndSensorColors** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Reinterprets self as std.hs* at the same address; no data is read or moved.
    /// </summary>
    internal static unsafe std.hs* dgz(std.hq* self)
    {
        return (std.hs*)self;
    }

    internal static unsafe void dhb(std.hp* self, ESNOMEDMicroscopyIlluminatorAndSensorColors* first, ESNOMEDMicroscopyIlluminatorAndSensorColors* last)
    {

    }

    /// <summary>
    /// Picks a new capacity for at least _Newsize elements: normally 1.5 times the current capacity
    /// dhq(self), or _Newsize if that is larger. The overflow test compares oldCapacity with
    /// maxSize - halfCapacity instead of adding first, so the sum never wraps; when 1.5 times would
    /// pass dhf(self), the limit is returned as is. Example: capacity 10 gives half 5 and grown 15,
    /// so a request of 12 yields 15 and a request of 20 yields 20.
    /// </summary>
    internal static unsafe ulong dhe(std.hp* self, ulong _Newsize)
    {
        ulong oldCapacity = dhq(self);
        ulong grownCapacity;
        ulong maxSize = dhf(self);
        ulong halfCapacity;
        halfCapacity = oldCapacity >> 1;
        if (oldCapacity > (maxSize - halfCapacity))
        {
            return maxSize;
        }

        grownCapacity = halfCapacity + oldCapacity;
        ulong result;
        if (grownCapacity >= _Newsize)
        {
            result = grownCapacity;
        }
        else
        {
            result = _Newsize;
        }

        return result;
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhg(ESNOMEDMicroscopyIlluminatorAndSensorColors* _Val)
    {
        return _Val;
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhh(ESNOMEDMicroscopyIlluminatorAndSensorColors* _Location, ESNOMEDMicroscopyIlluminatorAndSensorColors* value)
    {
        ESNOMEDMicroscopyIlluminatorAndSensorColors* target = (ESNOMEDMicroscopyIlluminatorAndSensorColors*)@new(4uL, _Location);
        ESNOMEDMicroscopyIlluminatorAndSensorColors* source = dgl(value);
        *(int*)target = *(int*)source;
        return target;
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhi(ESNOMEDMicroscopyIlluminatorAndSensorColors* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the element pointer from _Val and passes it through dhs, which returns it unchanged.
    /// </summary>
    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhk(ESNOMEDMicroscopyIlluminatorAndSensorColors** _Val)
    {
        return dhs(*_Val);
    }

    /// <summary>
    /// Returns a fixed element-count bound; the allocator argument is ignored, so every call gives
    /// the same result.
    /// </summary>
    internal static unsafe ulong dhp(std.hs* allocator)
    {
        return 4611686018427387903uL;
    }

    /// <summary>
    /// Reaches std.hs* through a cast to std.hq* and then eqv, and both steps keep the address.
    /// </summary>
    internal static unsafe std.hs* equ(std.hp* self)
    {
        return eqv((std.hq*)self);
    }

    /// <summary>
    /// Obtains storage for _Count elements by passing the count through cao into cap, then casts
    /// the returned block to the enum pointer type.
    /// </summary>
    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhr(std.hs* self, ulong _Count)
    {
        return (ESNOMEDMicroscopyIlluminatorAndSensorColors*)cap(cao(_Count));
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhs(ESNOMEDMicroscopyIlluminatorAndSensorColors* _Val)
    {
        return _Val;
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors** dht(ESNOMEDMicroscopyIlluminatorAndSensorColors** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhv(ESNOMEDMicroscopyIlluminatorAndSensorColors* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same 4-byte placement copy as dgw, but it goes through dhx and dhv instead of dhh and dgl.
    /// </summary>
    internal static unsafe void dhw(std.hs* allocator, ESNOMEDMicroscopyIlluminatorAndSensorColors* _Ptr, ESNOMEDMicroscopyIlluminatorAndSensorColors* value)
    {
        dhx(_Ptr, dhv(value));
    }

    internal static unsafe std.hs* eqv(std.hq* self)
    {
        return (std.hs*)self;
    }

    internal static unsafe ESNOMEDMicroscopyIlluminatorAndSensorColors* dhx(ESNOMEDMicroscopyIlluminatorAndSensorColors* _Location, ESNOMEDMicroscopyIlluminatorAndSensorColors* value)
    {
        ESNOMEDMicroscopyIlluminatorAndSensorColors* target = (ESNOMEDMicroscopyIlluminatorAndSensorColors*)@new(4uL, _Location);
        ESNOMEDMicroscopyIlluminatorAndSensorColors* source = dhv(value);
        *(int*)target = *(int*)source;
        return target;
    }

    internal static unsafe void dhy(std._Container_base0* self, std._Fake_allocator* allocator)
    {

    }

    /// <summary>
    /// Replaces the managed object that self refers to with the one held by crSource. The source
    /// object is fetched through eqr and cxz before cvz runs on self, so the read happens while the
    /// source is untouched, even when self and crSource are the same object. dif then writes the
    /// address of a new handle-holding block into the first pointer slot of self.
    /// </summary>
    internal static unsafe CWholeSlideMicroscopyImageData* dia(CWholeSlideMicroscopyImageData* self, CWholeSlideMicroscopyImageData* crSource)
    {
        WholeSlideMicroscopyImageData imageData = cxz(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)self);
        dif(imageData, (void**)self);
        return self;
    }

    /// <summary>
    /// Builds a WholeSlideMicroscopyImageData with a total focal-plane count and stores a native
    /// block holding it in *rpClr. eal maps the native EFocusMethods value to the managed
    /// FocusMethods. No catch is present, so a failure in eal or the constructor leaves as an
    /// exception; otherwise the method returns 0.
    /// </summary>
    internal static unsafe int dib(void** rpClr, float fXOffsetInSlideCoordinateSystem, float fYOffsetInSlideCoordinateSystem, float OriginalScanmapWidth, float OriginalScanmapHeight, [MarshalAs(UnmanagedType.U1)] bool bSpecimenLabelInImage, [MarshalAs(UnmanagedType.U1)] bool bBurnedInAnnotation, EFocusMethods eFocusMethod, [MarshalAs(UnmanagedType.U1)] bool IsOriginalZoomLevel, uint TotalPixelMatrixFocalPlanes, ushort sXYOffsetAccuracyInDecimalDigits)
    {
        _fenlaVik.FocusMethods focusMethod = default(_fenlaVik.FocusMethods);
        eal(eFocusMethod, out focusMethod);
        dif(new WholeSlideMicroscopyImageData(fXOffsetInSlideCoordinateSystem, fYOffsetInSlideCoordinateSystem, OriginalScanmapWidth, OriginalScanmapHeight, bSpecimenLabelInImage, bBurnedInAnnotation, focusMethod, IsOriginalZoomLevel, TotalPixelMatrixFocalPlanes, sXYOffsetAccuracyInDecimalDigits), rpClr);
        return 0;
    }

    /// <summary>
    /// Variant of dib that passes a 16-bit plane count plus the distance between planes to the
    /// other constructor overload. The block is produced the same way, and 0 is returned.
    /// </summary>
    internal static unsafe int dic(void** rpClr, float fXOffsetInSlideCoordinateSystem, float fYOffsetInSlideCoordinateSystem, float OriginalScanmapWidth, float OriginalScanmapHeight, [MarshalAs(UnmanagedType.U1)] bool bSpecimenLabelInImage, [MarshalAs(UnmanagedType.U1)] bool bBurnedInAnnotation, EFocusMethods eFocusMethod, [MarshalAs(UnmanagedType.U1)] bool IsOriginalZoomLevel, ushort usNumberOfFocalPlanes, float fDistanceBetweenFocalPlanes, ushort sXYOffsetAccuracyInDecimalDigits)
    {
        _fenlaVik.FocusMethods focusMethod = default(_fenlaVik.FocusMethods);
        eal(eFocusMethod, out focusMethod);
        dif(new WholeSlideMicroscopyImageData(fXOffsetInSlideCoordinateSystem, fYOffsetInSlideCoordinateSystem, OriginalScanmapWidth, OriginalScanmapHeight, bSpecimenLabelInImage, bBurnedInAnnotation, focusMethod, IsOriginalZoomLevel, usNumberOfFocalPlanes, fDistanceBetweenFocalPlanes, sXYOffsetAccuracyInDecimalDigits), rpClr);
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dif(WholeSlideMicroscopyImageData clr, void** rpWrapper)
    {
        hk* wrapper = (hk*)@new(8uL);
        bool constructed = false;
        hk* result;
        try
        {
            if (wrapper != null)
            {
                result = dik(wrapper, clr);
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(wrapper, 8uL);
            }
        }

        *(long*)rpWrapper = (nint)result;
        return true;
    }

    internal static unsafe EFocusMethods* dih(EFocusMethods* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ushort* dii(ushort* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// GCHandle.Alloc with no type argument creates a Normal handle, which keeps imageData from
    /// being collected until the handle is freed. Its integer form is stored in the first 8 bytes
    /// of self, the same slot dlo later reads.
    /// </summary>
    internal static unsafe hk* dik(hk* self, WholeSlideMicroscopyImageData imageData)
    {
        nint handle = (nint)GCHandle.Alloc(imageData);
        *(long*)self = handle;
        return self;
    }

    /// <summary>
    /// Same replace sequence as dia, for WSIAnnotations: the object is read from crSource through
    /// eqr and div, cvz runs on self, and then cus stores a new block in self.
    /// </summary>
    internal static unsafe CWSIAnnotations* dir(CWSIAnnotations* self, CWSIAnnotations* crSource)
    {
        WSIAnnotations annotations = div(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)self);
        cus(annotations, (void**)self);
        return self;
    }

    /// <summary>
    /// Looks up the managed WSIAnnotations through the pointer in self's first slot and calls Close
    /// on it.
    /// </summary>
    internal static unsafe void dis(CWSIAnnotations* self)
    {
        div(*(void**)self).Close();
    }

    /// <summary>
    /// Returns the managed object's GetIsReal3DMode result, marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dit(CWSIAnnotations* self)
    {
        return div(*(void**)self).GetIsReal3DMode();
    }

    /// <summary>
    /// Treats cpWrapper as a gw* and recovers the managed object from the handle it holds, through
    /// dlo.
    /// </summary>
    internal static unsafe WSIAnnotations div(void* cpWrapper)
    {
        return dlo((gw*)cpWrapper);
    }

    /// <summary>
    /// Returns the buffer and then sets the slot to zero. diy, which passes the stored pointer to
    /// eex, therefore no longer sees this buffer after this call.
    /// </summary>
    internal static unsafe sbyte* diw(msclr.interop.details.ie* self)
    {
        sbyte* buffer = dix(self);
        *(long*)self = 0L;
        return buffer;
    }

    /// <summary>
    /// Reads the buffer pointer from the first 8 bytes without changing it.
    /// </summary>
    internal static unsafe sbyte* dix(msclr.interop.details.ie* self)
    {
        return *(sbyte**)self;
    }

    /// <summary>
    /// Passes the stored pointer to eex; after diw has run, the slot is zero, so eex receives null.
    /// </summary>
    internal static unsafe void diy(msclr.interop.details.ie* self)
    {
        eex(*(void**)self);
    }

    /// <summary>
    /// Stores the block returned by efb for _size in the slot and returns self for chaining.
    /// </summary>
    internal static unsafe msclr.interop.details.ie* diz(msclr.interop.details.ie* self, ulong _size)
    {
        *(void**)self = efb(_size);
        return self;
    }

    /// <summary>
    /// Forwards to dki after passing _Val through dkh, which returns it unchanged.
    /// </summary>
    internal static unsafe void djb(std.ic* self, std.hy* _Val)
    {
        dki(self, dkh(_Val));
    }

    internal static unsafe void eqw(std.ic* self, std.hy* _Val)
    {
        dkj(self, _Val);
    }

    internal static unsafe void djd(std.ib* self, std.em* _Val)
    {
        dkm(self, dkl(_Val));
    }

    internal static unsafe void eqx(std.ib* self, std.em* _Val)
    {
        dkn(self, _Val);
    }

    /// <summary>
    /// Computes the address of element _Pos as the base pointer in self's first 8 bytes plus _Pos *
    /// 8, the size of a double. Example: base B and _Pos 3 give B + 24. No bounds check is made.
    /// </summary>
    internal static unsafe double* dje(std.em* self, ulong _Pos)
    {
        return (double*)((long)(_Pos * 8uL) + *(long*)self);
    }

    internal static unsafe void djg(std.em* self)
    {
        dlr(self);
    }

    /// <summary>
    /// Runs dko first, so the state that doj sets up on self exists before dkp is given _Count.
    /// </summary>
    internal static unsafe std.em* djh(std.em* self, ulong _Count, std.ff* _Al)
    {
        std._One_then_variadic_args_t tag = default(std._One_then_variadic_args_t);
        dko((std.ge*)self, tag, _Al);
        dkp(self, _Count);
        return self;
    }

    internal static unsafe std.ff* dji(std.ff* self)
    {
        return self;
    }

    internal static unsafe void djk(std.ia* self, std.cn* _Val)
    {
        dkt(self, dks(_Val));
    }

    internal static unsafe void epl(std.eg* self, uint* _Val)
    {
        dku(self, cfz(_Val));
    }

    internal static unsafe void djn(std.hz* self, GraphType* _Val)
    {
        dkx(self, dkw(_Val));
    }

    /// <summary>
    /// Uses a 32-byte element stride: element _Pos lies at the base pointer plus _Pos * 32, so _Pos
    /// 2 gives base + 64. dov works in the same 32-byte units.
    /// </summary>
    internal static unsafe std.cm* djo(std.hy* self, ulong _Pos)
    {
        return (std.cm*)((long)(_Pos * 32uL) + *(long*)self);
    }

    internal static unsafe void djq(std.hy* self, std.cm* _Val)
    {
        dla(self, dkz(_Val));
    }

    internal static unsafe void djr(std.hy* self)
    {
        dlv(self);
    }

    /// <summary>
    /// Same two-step setup as djh, using dlb and then dlc for std.hy.
    /// </summary>
    internal static unsafe std.hy* djs(std.hy* self, ulong _Count, std.ig* _Al)
    {
        std._One_then_variadic_args_t tag = default(std._One_then_variadic_args_t);
        dlb((std.il*)self, tag, _Al);
        dlc(self, _Count);
        return self;
    }

    internal static unsafe std.ig* djt(std.ig* self)
    {
        return self;
    }

    internal static unsafe void djw(std.ct* self)
    {
        djx((std.cu*)self);
    }

    internal static unsafe void djx(std.cu* self)
    {
        dlw((std.cu._Bxty*)self);
    }

    /// <summary>
    /// Resizes to _New_size. A size at or below the current one from dmg goes to dmf. A larger size
    /// passes the difference and _Ch to dmh. Example: with current size 5, new size 8 passes 3 to
    /// dmh, and new size 5 goes to dmf.
    /// </summary>
    internal static unsafe void djz(std.cm* self, ulong _New_size, sbyte _Ch)
    {
        ulong currentSize = dmg(self);
        if (_New_size <= currentSize)
        {
            dmf(self, _New_size);
        }
        else
        {
            dmh(self, _New_size - currentSize, _Ch);
        }
    }

    internal static unsafe void dkc(std.cv* self)
    {
        dkd((std.cw*)self);
    }

    internal static unsafe void dkd(std.cw* self)
    {
        dlx((std.cw._Bxty*)self);
    }

    /// <summary>
    /// Assignment between two std.cm objects. A self-assignment returns at once, so dme never runs
    /// on the object being copied from. Otherwise both allocator views are fetched, dme runs on
    /// self, and dmj copies from _Right. dlk only passes _Right through dll and changes nothing.
    /// </summary>
    internal static unsafe std.cm* dke(std.cm* self, std.cm* _Right)
    {
        if (self == dlj(_Right))
        {
            return self;
        }

        std.cy* leftAllocator = dmd(self);
        std.cy* rightAllocator = dmd(_Right);
        dme(self);
        dlk(leftAllocator, rightAllocator);
        dmj(self, _Right);
        return self;
    }

    internal static unsafe std.hy* dkh(std.hy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.em* dkl(std.em* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// One-argument form: _Val1 goes through dne and the result is not kept; then doj runs on self
    /// viewed as std.er.
    /// </summary>
    internal static unsafe std.ge* dko(std.ge* self, std._One_then_variadic_args_t tag, std.ff* _Val1)
    {
        dne(_Val1);
        doj((std.er*)self);
        return self;
    }

    /// <summary>
    /// Zero-argument form: no allocator value is taken, and doj alone sets up the std.er part.
    /// </summary>
    internal static unsafe std.ge* dkq(std.ge* self, std._Zero_then_variadic_args_t tag)
    {
        dji((std.ff*)self);
        doj((std.er*)self);
        return self;
    }

    internal static unsafe std.cn* dks(std.cn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void dkv(GraphType* _First, GraphType* _Last, std.ik* _Al)
    {

    }

    internal static unsafe GraphType* dkw(GraphType* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cm* dkz(std.cm* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same one-argument pattern as dko, for std.il with doq.
    /// </summary>
    internal static unsafe std.il* dlb(std.il* self, std._One_then_variadic_args_t tag, std.ig* _Val1)
    {
        dnv(_Val1);
        doq((std.it*)self);
        return self;
    }

    internal static unsafe std.il* dld(std.il* self, std._Zero_then_variadic_args_t tag)
    {
        djt((std.ig*)self);
        doq((std.it*)self);
        return self;
    }

    internal static unsafe std.cz* dle(std.cz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ct* dlf(std.ct* self, std._One_then_variadic_args_t tag, std.cz* _Val1)
    {
        dnx(_Val1);
        dpa((std.cu*)self);
        return self;
    }

    internal static unsafe std.ct* dlg(std.ct* self, std._Zero_then_variadic_args_t tag)
    {
        dmm((std.cz*)self);
        dpa((std.cu*)self);
        return self;
    }

    internal static ulong dlh(ulong _Len)
    {
        return _Len;
    }

    internal static unsafe std.cm* dlj(std.cm* _Val)
    {
        return _Val;
    }

    internal static unsafe void dlk(std.cy* _Left, std.cy* _Right)
    {
        dll(_Right);
    }

    internal static unsafe std.cy* dll(std.cy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cv* dlm(std.cv* self, std._One_then_variadic_args_t tag, std.cy* _Val1)
    {
        dob(_Val1);
        dpf((std.cw*)self);
        return self;
    }

    internal static unsafe std.cv* dln(std.cv* self, std._Zero_then_variadic_args_t tag)
    {
        dmn((std.cy*)self);
        dpf((std.cw*)self);
        return self;
    }

    /// <summary>
    /// Reads the integer stored by dik, converts it back to a GCHandle and returns its Target cast
    /// to WSIAnnotations. The cast throws InvalidCastException if the handle holds another type. A
    /// zero slot makes the GCHandle conversion throw.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe WSIAnnotations dlo(gw* self)
    {
        nint ptr = (nint)(*(long*)self);
        GCHandle handle = (GCHandle)ptr;
        return (_fenlaVik.WSIAnnotations)handle.Target;
    }

    /// <summary>
    /// Reaches std.ih through a cast to std.io and then dol; the address does not change.
    /// </summary>
    internal static unsafe std.ih* dlp(std.ic* self)
    {
        return dol((std.io*)self);
    }

    internal static unsafe std.ii* dlq(std.ib* self)
    {
        return dom((std.ip*)self);
    }

    internal static unsafe std.ij* dls(std.ia* self)
    {
        return don((std.iq*)self);
    }

    internal static unsafe std.ik* dlt(std.hz* self)
    {
        return doo((std.ir*)self);
    }

    internal static unsafe std.ig* dlu(std.hy* self)
    {
        return dop((std.il*)self);
    }

    internal static unsafe void dlw(std.cu._Bxty* self)
    {

    }

    internal static unsafe void dlx(std.cw._Bxty* self)
    {

    }

    /// <summary>
    /// Returns where the characters of self live. When dpe(self) is true, the first 8 bytes hold a
    /// pointer to separate storage, which box turns into the result. Otherwise the characters sit
    /// inline starting at self.
    /// </summary>
    internal static unsafe sbyte* dly(std.cw* self)
    {
        std.cw* buffer = self;
        if (dpe(self))
        {
            buffer = (std.cw*)box(*(long*)self);
        }

        return (sbyte*)buffer;
    }

    /// <summary>
    /// Same lookup as dly.
    /// </summary>
    internal static unsafe sbyte* ere(std.cw* self)
    {
        std.cw* buffer = self;
        if (dpe(self))
        {
            buffer = (std.cw*)box(*(long*)self);
        }

        return (sbyte*)buffer;
    }

    internal static unsafe std.cz* dlz(std.cn* self)
    {
        return dow((std.ct*)self);
    }

    internal static unsafe std.cy* dmd(std.cm* self)
    {
        return dpb((std.cv*)self);
    }

    internal static unsafe std.cz* dmm(std.cz* self)
    {
        return self;
    }

    internal static unsafe std.cy* dmn(std.cy* self)
    {
        return self;
    }

    internal static unsafe std.hy* dmo(std.hy* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Forwards _Ptr to dps, which calls dtg with 0; the allocator argument is not used.
    /// </summary>
    internal static unsafe void dmp(std.ih* allocator, std.hy* _Ptr)
    {
        dps(_Ptr);
    }

    internal static unsafe std.hy* dmq(std.hy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.hy* dmt(std.hy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.em* dmw(std.em* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void dmx(std.ii* allocator, std.em* _Ptr)
    {
        dpz(_Ptr);
    }

    internal static unsafe std.em* dmy(std.em* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.em* dnb(std.em* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ff* dne(std.ff* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cn* dng(std.cn* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void dnh(std.ij* allocator, std.cn* _Ptr)
    {
        dqi(_Ptr);
    }

    internal static unsafe std.cn* dni(std.cn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GraphType* dnn(GraphType* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cm* dnq(std.cm* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void dnr(std.ig* allocator, std.cm* _Ptr)
    {
        dqv(_Ptr);
    }

    internal static unsafe std.cm* dns(std.cm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ig* dnv(std.ig* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cz* dnx(std.cz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void dnz(char** _Obj, char** value)
    {
        if (cqa())
        {
            char** source = drf(value);
            drg(dre(_Obj), source);
        }
        else
        {
            *(long*)@new(8uL, dre(_Obj)) = *(long*)value;
        }
    }

    internal static unsafe char* doa(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.cy* dob(std.cy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void dod(sbyte** _Obj, sbyte** value)
    {
        if (cqa())
        {
            sbyte** source = drj(value);
            drk(dri(_Obj), source);
        }
        else
        {
            *(long*)@new(8uL, dri(_Obj)) = *(long*)value;
        }
    }

    internal static unsafe std.cu* doe(std.cu* _Val)
    {
        return _Val;
    }

    internal static unsafe void dof(char** _Obj, char** value)
    {
        if (cqa())
        {
            char** source = drl(value);
            drm(dre(_Obj), source);
        }
        else
        {
            *(long*)@new(8uL, dre(_Obj)) = *(long*)value;
        }
    }

    internal static unsafe std.cw* doh(std.cw* _Val)
    {
        return _Val;
    }

    internal static unsafe void doi(sbyte** _Obj, sbyte** value)
    {
        if (cqa())
        {
            sbyte** source = drn(value);
            dro(dri(_Obj), source);
        }
        else
        {
            *(long*)@new(8uL, dri(_Obj)) = *(long*)value;
        }
    }

    /// <summary>
    /// Calls dlr on the object whose address sits in self's first 8 bytes. A zero address is
    /// skipped, so an empty slot is left alone.
    /// </summary>
    internal static unsafe void dok(std.im* self)
    {
        ulong target = (ulong)(*(long*)self);
        if (target != 0uL)
        {
            dlr((std.em*)target);
        }
    }

    internal static unsafe std.ih* dol(std.io* self)
    {
        return (std.ih*)self;
    }

    internal static unsafe std.ii* dom(std.ip* self)
    {
        return (std.ii*)self;
    }

    internal static unsafe std.ij* don(std.iq* self)
    {
        return (std.ij*)self;
    }

    internal static unsafe std.ik* doo(std.ir* self)
    {
        return (std.ik*)self;
    }

    internal static unsafe std.ig* dop(std.il* self)
    {
        return (std.ig*)self;
    }

    /// <summary>
    /// Same zero-skipping pattern as dok, but it calls dlv.
    /// </summary>
    internal static unsafe void dor(std.iu* self)
    {
        ulong target = (ulong)(*(long*)self);
        if (target != 0uL)
        {
            dlv((std.hy*)target);
        }
    }

    /// <summary>
    /// When _Newcapacity exceeds cbr(self), cbo is called first; dsj then receives _Newcapacity.
    /// </summary>
    internal static unsafe void dos(std.em* self, ulong _Newcapacity)
    {
        if (_Newcapacity > cbr(self))
        {
            cbo();
        }

        dsj(self, _Newcapacity);
    }

    /// <summary>
    /// Returns whichever pointer refers to the larger unsigned value, and _Left on a tie. Example:
    /// 4 and 9 give _Right, while 7 and 7 give _Left.
    /// </summary>
    internal static unsafe ulong* dot(ulong* _Left, ulong* _Right)
    {
        ulong* larger;
        if ((ulong)(*(long*)_Left) >= (ulong)(*(long*)_Right))
        {
            larger = _Left;
        }
        else
        {
            larger = _Right;
        }

        return larger;
    }

    /// <summary>
    /// Same check-then-reserve order as dos, using dsz, dsv and dsx.
    /// </summary>
    internal static unsafe void dou(std.hy* self, ulong _Newcapacity)
    {
        if (_Newcapacity > dsz(self))
        {
            dsv();
        }

        dsx(self, _Newcapacity);
    }

    /// <summary>
    /// Passes the byte size _Count * 32 to bxg, matching the 32-byte stride of djo; 3 elements give
    /// 96 bytes.
    /// </summary>
    internal static unsafe void dov(std.ig* self, std.cm* _Ptr, ulong _Count)
    {
        bxg(_Ptr, _Count * 32uL);
    }

    internal static unsafe std.cz* dow(std.ct* self)
    {
        return (std.cz*)self;
    }

    internal static unsafe std.cy* dpb(std.cv* self)
    {
        return (std.cy*)self;
    }

    internal static unsafe void dpg(std.cn* self, std.cn* _Right)
    {
        dxa((std._Container_base0*)self, (std._Container_base0*)_Right);
    }

    /// <summary>
    /// Passes dtf one more than _Capacity, so a capacity of 15 hands it 16.
    /// </summary>
    internal static unsafe void dpj(std.cz* _Al, char* _Old_ptr, ulong _Capacity)
    {
        dtf(_Al, _Old_ptr, _Capacity + 1uL);
    }

    internal static unsafe void dpk(std.cm* self, std.cm* _Right)
    {
        dxa((std._Container_base0*)self, (std._Container_base0*)_Right);
    }

    /// <summary>
    /// Same plus-one count as dpj, passed to bvr for single-byte characters.
    /// </summary>
    internal static unsafe void dpn(std.cy* _Al, sbyte* _Old_ptr, ulong _Capacity)
    {
        bvr(_Al, _Old_ptr, _Capacity + 1uL);
    }

    /// <summary>
    /// Copies one byte from _Right to _Left, through dtd when cqa() is true.
    /// </summary>
    internal static unsafe void dpp(sbyte* _Left, sbyte* _Right)
    {
        if (cqa())
        {
            dtd(_Left, _Right);
        }
        else
        {
            *_Left = *_Right;
        }
    }

    /// <summary>
    /// Copies one 16-bit char; the direct branch moves it as a ushort.
    /// </summary>
    internal static unsafe void dpr(char* _Left, char* _Right)
    {
        if (cqa())
        {
            dte(_Left, _Right);
        }
        else
        {
            *(ushort*)_Left = *(ushort*)_Right;
        }
    }

    /// <summary>
    /// Calls dtg with 0 as the second argument; dpz, dqi and dqv do the same with dth, dti and dtj.
    /// </summary>
    internal static unsafe void dps(std.hy* _Location)
    {
        dtg(_Location, 0u);
    }

    internal static unsafe void dpt(std.hy* _Obj, std.hy* value)
    {
        if (cqa())
        {
            std.hy* source = dmq(value);
            dtl(dtk(_Obj), source);
        }
        else
        {
            erp((std.hy*)@new(24uL, dtk(_Obj)), dmq(value));
        }
    }

    /// <summary>
    /// Reads the count from _Count and passes it by value to duw. dqb, dqk, dqq, dqx and drc
    /// forward to their own functions the same way.
    /// </summary>
    internal static unsafe std.hy* dpu(std.ih* _Al, ulong* _Count)
    {
        return duw(_Al, *_Count);
    }

    internal static unsafe void dpv(std.ih* allocator, std.hy* _Ptr, std.hy* value)
    {
        dtl(_Ptr, dmq(value));
    }

    internal static unsafe std.hy* dpw(std.hy** _It)
    {
        return *_It;
    }

    internal static unsafe void dpy(std.ih* allocator, std.hy* _Ptr, std.hy* value)
    {
        dtn(_Ptr, dmt(value));
    }

    internal static unsafe void dpz(std.em* _Location)
    {
        dth(_Location, 0u);
    }

    internal static unsafe void dqa(std.em* _Obj, std.em* value)
    {
        if (cqa())
        {
            std.em* source = dmy(value);
            dtp(dto(_Obj), source);
        }
        else
        {
            ero((std.em*)@new(24uL, dto(_Obj)), dmy(value));
        }
    }

    internal static unsafe std.em* dqb(std.ii* _Al, ulong* _Count)
    {
        return duz(_Al, *_Count);
    }

    internal static unsafe void dqc(std.ii* allocator, std.em* _Ptr, std.em* value)
    {
        dtp(_Ptr, dmy(value));
    }

    internal static unsafe std.em* dqd(std.em** _It)
    {
        return *_It;
    }

    internal static unsafe void dqf(std.ii* allocator, std.em* _Ptr, std.em* value)
    {
        dtr(_Ptr, dnb(value));
    }

    internal static unsafe void dqi(std.cn* _Location)
    {
        dti(_Location, 0u);
    }

    /// <summary>
    /// 32-byte placement form for std.cn, with djy doing the copy when cqa() is false.
    /// </summary>
    internal static unsafe void dqj(std.cn* _Obj, std.cn* value)
    {
        if (cqa())
        {
            std.cn* source = dni(value);
            dtu(dtt(_Obj), source);
        }
        else
        {
            djy((std.cn*)@new(32uL, dtt(_Obj)), dni(value));
        }
    }

    internal static unsafe std.cn* dqk(std.ij* _Al, ulong* _Count)
    {
        return dvc(_Al, *_Count);
    }

    internal static unsafe void dql(std.ij* allocator, std.cn* _Ptr, std.cn* value)
    {
        dtu(_Ptr, dni(value));
    }

    internal static unsafe std.cn* dqm(std.cn** _It)
    {
        return *_It;
    }

    internal static unsafe void dqo(uint* _Obj, uint* value)
    {
        if (cqa())
        {
            uint* source = cnp(value);
            cpd(cfx(_Obj), source);
        }
        else
        {
            *(int*)@new(4uL, cfx(_Obj)) = *(int*)cnp(value);
        }
    }

    /// <summary>
    /// In the direct branch, GraphType is copied as a 4-byte int, the same size dhh uses for the
    /// color enum.
    /// </summary>
    internal static unsafe void dqp(GraphType* _Obj, GraphType* value)
    {
        if (cqa())
        {
            GraphType* source = dnn(value);
            dtx(dtw(_Obj), source);
        }
        else
        {
            *(int*)@new(4uL, dtw(_Obj)) = *(int*)dnn(value);
        }
    }

    internal static unsafe GraphType* dqq(std.ik* _Al, ulong* _Count)
    {
        return dvf(_Al, *_Count);
    }

    internal static unsafe GraphType* dqr(GraphType* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void dqs(std.ik* allocator, GraphType* _Ptr, GraphType* value)
    {
        dtx(_Ptr, dnn(value));
    }

    internal static unsafe GraphType* dqt(GraphType** _It)
    {
        return *_It;
    }

    internal static unsafe void dqv(std.cm* _Location)
    {
        dtj(_Location, 0u);
    }

    /// <summary>
    /// Same choice as dqj, for std.cm: dub when cqa() is true, otherwise eqy on a 32-byte target.
    /// </summary>
    internal static unsafe void dqw(std.cm* _Obj, std.cm* value)
    {
        if (cqa())
        {
            std.cm* source = dns(value);
            dub(dlj(_Obj), source);
        }
        else
        {
            eqy((std.cm*)@new(32uL, dlj(_Obj)), dns(value));
        }
    }

    internal static unsafe std.cm* dqx(std.ig* _Al, ulong* _Count)
    {
        return dvi(_Al, *_Count);
    }

    internal static unsafe void dqy(std.ig* allocator, std.cm* _Ptr, std.cm* value)
    {
        dub(_Ptr, dns(value));
    }

    internal static unsafe std.cm* dqz(std.cm** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Reads the count through a long pointer and reinterprets it as ulong, which gives the same 64
    /// bits as reading it as ulong.
    /// </summary>
    internal static unsafe char* drc(std.cz* _Al, ulong* _Count)
    {
        return dvj(_Al, (ulong)(*(long*)_Count));
    }

    internal static unsafe char** dre(char** _Val)
    {
        return _Val;
    }

    internal static unsafe char** drf(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** drg(char** _Location, char** value)
    {
        char** target = (char**)@new(8uL, _Location);
        char** source = drf(value);
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe sbyte** dri(sbyte** _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte** drj(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** drk(sbyte** _Location, sbyte** value)
    {
        sbyte** target = (sbyte**)@new(8uL, _Location);
        sbyte** source = drj(value);
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe char** drl(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** drm(char** _Location, char** value)
    {
        char** target = (char**)@new(8uL, _Location);
        char** source = drl(value);
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe sbyte** drn(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** dro(sbyte** _Location, sbyte** value)
    {
        sbyte** target = (sbyte**)@new(8uL, _Location);
        sbyte** source = drn(value);
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe void drp(char** _Obj)
    {

    }

    internal static unsafe void drq(sbyte** _Obj)
    {

    }

    internal static unsafe void drz(std.ic* self, std.hy* first, std.hy* last)
    {

    }

    /// <summary>
    /// Same 1.5-times growth rule as dhe, using duv for the current capacity and dsd for the limit.
    /// Example: capacity 0 gives half 0 and grown 0, so any positive _Newsize is chosen; capacity 1
    /// gives half 0 and grown 1.
    /// </summary>
    internal static unsafe ulong dsc(std.ic* self, ulong _Newsize)
    {
        ulong oldCapacity = duv(self);
        ulong grownCapacity;
        ulong maxSize = dsd(self);
        ulong halfCapacity;
        halfCapacity = oldCapacity >> 1;
        if (oldCapacity > (maxSize - halfCapacity))
        {
            return maxSize;
        }

        grownCapacity = halfCapacity + oldCapacity;
        ulong result;
        if (grownCapacity >= _Newsize)
        {
            result = grownCapacity;
        }
        else
        {
            result = _Newsize;
        }

        return result;
    }

    internal static unsafe void dse(std.ib* self, std.em* first, std.em* last)
    {

    }
}
