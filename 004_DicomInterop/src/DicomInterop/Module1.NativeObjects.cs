/*
 * Helpers for the native side of the DICOM interop layer, in three groups. The first group holds
 * allocator-style routines for typed numeric buffers and packed bit words: size limits, byte
 * counts, allocation, in-place construction and release. The second links native wrapper objects
 * to managed objects such as private blocks, CT writers and HTTP or node targets. Each Wrap method
 * allocates an 8-byte block holding a GCHandle, and the matching Unwrap or Get method reads that
 * handle back to reach the object. The Assign, Construct and Destroy methods rewrap or tear down
 * wrappers through shared base routines, and the last few forward calls to the managed objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal static partial class Module1
{
    /// <summary>
    /// Native deallocation taking the block pointer and its byte size; the Wrap methods below pass
    /// 8, the size they requested.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// Unsized form of the same native deallocation.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Reads the pointer stored at _Val and passes it through the identity UnfancySByte, so the
    /// result is the string pointer held in the slot, not the slot's own address.
    /// </summary>
    internal static unsafe sbyte* DereferenceString(sbyte** _Val)
    {
        return UnfancySByte(*_Val);
    }

    /// <summary>
    /// Element types in these overloads are plain numbers with nothing to destroy, so each
    /// DestroyRange body is empty and the range is left as is; memory is released separately
    /// through Deallocate.
    /// </summary>
    internal static unsafe void DestroyRange(double* _First, double* _Last, std.fe* _Al)
    {
    }

    internal static unsafe void DestroyRange(double* _First, double* _Last, std.ff* _Al)
    {
    }

    internal static unsafe void DestroyRange(float* _First, float* _Last, std.fg* _Al)
    {
    }

    internal static unsafe void DestroyRange(ulong* _First, ulong* _Last, std.fh* _Al)
    {
    }

    internal static unsafe void DestroyRange(long* _First, long* _Last, std.fi* _Al)
    {
    }

    internal static unsafe void DestroyRange(uint* _First, uint* _Last, std.fj* _Al)
    {
    }

    internal static unsafe void DestroyRange(int* _First, int* _Last, std.fk* _Al)
    {
    }

    internal static unsafe void DestroyRange(int* _First, int* _Last, std.fm* _Al)
    {
    }

    internal static unsafe void DestroyRange(ushort* _First, ushort* _Last, std.fn* _Al)
    {
    }

    internal static unsafe void DestroyRange(short* _First, short* _Last, std.fo* _Al)
    {
    }

    internal static unsafe void DestroyRange(byte* _First, byte* _Last, std.fp* _Al)
    {
    }

    internal static unsafe void DestroyRange(sbyte* _First, sbyte* _Last, std.cy* _Al)
    {
    }

    internal static unsafe void DestroyRange(uint* _First, uint* _Last, std.fl* _Al)
    {
    }

    /// <summary>
    /// Identity: the iterator serves as its own unwrapped form.
    /// </summary>
    internal static unsafe std.dy* UnwrapIterator(std.dy* _It)
    {
        return _It;
    }

    /// <summary>
    /// Passes _Last before _First to bvg after reinterpreting both as std.dj pointers; that
    /// argument order must be kept.
    /// </summary>
    internal static unsafe long IteratorDistance(std.dy* _First, std.dy* _Last)
    {
        return bvg((std.dj*)_Last, (std.dj*)_First);
    }

    /// <summary>
    /// The offset is ignored and the same iterator is returned.
    /// </summary>
    internal static unsafe std.dy* UnwrapIteratorN(std.dy* _It, long _Off)
    {
        return _It;
    }

    /// <summary>
    /// Reinterprets the compound s as its first member, so this holds only while the allocator part
    /// sits at offset zero of std.gd; every GetFirst and GetFirstConst overload uses the same cast.
    /// </summary>
    internal static unsafe std.fe* GetFirst(std.gd* s)
    {
        return (std.fe*)s;
    }

    /// <summary>
    /// Largest element count whose byte size fits in 64 bits for an 8-byte element: ulong.MaxValue
    /// / 8 = 2305843009213693951, the same limit GetByteCount8 checks.
    /// </summary>
    internal static unsafe ulong MaxSize(std.fe* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.ff* GetFirst(std.ge* s)
    {
        return (std.ff*)s;
    }

    internal static unsafe ulong MaxSize(std.ff* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.fg* GetFirst(std.gf* s)
    {
        return (std.fg*)s;
    }

    /// <summary>
    /// For a 4-byte element the limit is ulong.MaxValue / 4 = 4611686018427387903.
    /// </summary>
    internal static unsafe ulong MaxSize(std.fg* allocator)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe std.fh* GetFirst(std.gg* s)
    {
        return (std.fh*)s;
    }

    internal static unsafe ulong MaxSize(std.fh* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.fi* GetFirst(std.gh* s)
    {
        return (std.fi*)s;
    }

    internal static unsafe ulong MaxSize(std.fi* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.fj* GetFirst(std.gi* s)
    {
        return (std.fj*)s;
    }

    internal static unsafe ulong MaxSize(std.fj* allocator)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe std.fk* GetFirst(std.gj* s)
    {
        return (std.fk*)s;
    }

    internal static unsafe ulong MaxSize(std.fk* allocator)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe std.fm* GetFirst(std.gk* s)
    {
        return (std.fm*)s;
    }

    internal static unsafe ulong MaxSize(std.fm* allocator)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe std.fn* GetFirst(std.gl* s)
    {
        return (std.fn*)s;
    }

    /// <summary>
    /// For a 2-byte element the limit is ulong.MaxValue / 2, which equals long.MaxValue.
    /// </summary>
    internal static unsafe ulong MaxSize(std.fn* allocator)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe std.fo* GetFirst(std.gm* s)
    {
        return (std.fo*)s;
    }

    internal static unsafe ulong MaxSize(std.fo* allocator)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe std.fp* GetFirst(std.gn* s)
    {
        return (std.fp*)s;
    }

    /// <summary>
    /// For one-byte elements the byte count equals the element count, so the full ulong range is
    /// returned.
    /// </summary>
    internal static unsafe ulong MaxSize(std.fp* allocator)
    {
        return ulong.MaxValue;
    }

    internal static unsafe std.cy* GetFirst(std.go* s)
    {
        return (std.cy*)s;
    }

    internal static unsafe std.fl* GetFirst(std.gp* s)
    {
        return (std.fl*)s;
    }

    internal static unsafe ulong MaxSize(std.fl* allocator)
    {
        return 4611686018427387903ul;
    }

    /// <summary>
    /// Rounds a bit count up to whole 32-bit words: adding 31 and then shifting right by 5 divides
    /// by 32 and rounds up. So 0 gives 0, 32 gives 63 &gt;&gt; 5 = 1, and 33 gives 64 &gt;&gt; 5 =
    /// 2.
    /// </summary>
    internal static ulong WordCount(ulong _Count)
    {
        return _Count + 31ul >> 5;
    }

    /// <summary>
    /// The allocator sits at the start of the container's storage and is reached through
    /// GetFirstConst after a cast to std.gd; each GetAllocator overload below does the same with
    /// its own pair of types.
    /// </summary>
    internal static unsafe std.fe* GetAllocator(std.en* s)
    {
        return GetFirstConst((std.gd*)s);
    }

    /// <summary>
    /// The byte count comes from GetByteCount8, which checks the count before multiplying by 8; cap
    /// then obtains that many bytes.
    /// </summary>
    internal static unsafe double* Allocate(std.fe* s, ulong _Count)
    {
        return (double*)cap(GetByteCount8(_Count));
    }

    /// <summary>
    /// Releases through bxg with the byte size recomputed from _Count, so _Count must equal the
    /// count given to the matching Allocate.
    /// </summary>
    internal static unsafe void Deallocate(std.fe* s, double* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 8ul);
    }

    internal static unsafe std.ff* GetAllocator(std.em* s)
    {
        return GetFirstConst((std.ge*)s);
    }

    internal static unsafe double* Allocate(std.ff* s, ulong _Count)
    {
        return (double*)cap(GetByteCount8(_Count));
    }

    internal static unsafe void Deallocate(std.ff* s, double* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 8ul);
    }

    internal static unsafe std.fg* GetAllocator(std.el* s)
    {
        return GetFirstConst((std.gf*)s);
    }

    /// <summary>
    /// The byte count for 4-byte elements comes from cao, which the int and uint allocators also
    /// use.
    /// </summary>
    internal static unsafe float* Allocate(std.fg* s, ulong _Count)
    {
        return (float*)cap(cao(_Count));
    }

    internal static unsafe void Deallocate(std.fg* s, float* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 4ul);
    }

    internal static unsafe std.fh* GetAllocator(std.ek* s)
    {
        return GetFirstConst((std.gg*)s);
    }

    internal static unsafe ulong* Allocate(std.fh* s, ulong _Count)
    {
        return (ulong*)cap(GetByteCount8(_Count));
    }

    internal static unsafe void Deallocate(std.fh* s, ulong* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 8ul);
    }

    internal static unsafe std.fi* GetAllocator(std.ej* s)
    {
        return GetFirstConst((std.gh*)s);
    }

    internal static unsafe long* Allocate(std.fi* s, ulong _Count)
    {
        return (long*)cap(GetByteCount8(_Count));
    }

    internal static unsafe void Deallocate(std.fi* s, long* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 8ul);
    }

    internal static unsafe std.fj* GetAllocator(std.ei* s)
    {
        return GetFirstConst((std.gi*)s);
    }

    internal static unsafe uint* Allocate(std.fj* s, ulong _Count)
    {
        return (uint*)cap(cao(_Count));
    }

    internal static unsafe void Deallocate(std.fj* s, uint* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 4ul);
    }

    internal static unsafe std.fk* GetAllocator(std.eh* s)
    {
        return GetFirstConst((std.gj*)s);
    }

    internal static unsafe int* Allocate(std.fk* s, ulong _Count)
    {
        return (int*)cap(cao(_Count));
    }

    internal static unsafe void Deallocate(std.fk* s, int* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 4ul);
    }

    internal static unsafe std.fl* GetAllocator(std.eg* s)
    {
        return GetFirstConst((std.gp*)s);
    }

    /// <summary>
    /// Forwards the new size and the fill value straight to cou.
    /// </summary>
    internal static unsafe void Resize(std.eg* s, ulong _Newsize, uint* _Val)
    {
        cou(s, _Newsize, _Val);
    }

    internal static unsafe uint* Allocate(std.fl* s, ulong _Count)
    {
        return (uint*)cap(cao(_Count));
    }

    internal static unsafe void Deallocate(std.fl* s, uint* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 4ul);
    }

    internal static unsafe std.fm* GetAllocator(std.ef* s)
    {
        return GetFirstConst((std.gk*)s);
    }

    internal static unsafe std.fn* GetAllocator(std.ee* s)
    {
        return GetFirstConst((std.gl*)s);
    }

    /// <summary>
    /// The byte count for 2-byte elements comes from caq.
    /// </summary>
    internal static unsafe ushort* Allocate(std.fn* s, ulong _Count)
    {
        return (ushort*)cap(caq(_Count));
    }

    internal static unsafe void Deallocate(std.fn* s, ushort* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 2ul);
    }

    internal static unsafe std.fo* GetAllocator(std.ed* s)
    {
        return GetFirstConst((std.gm*)s);
    }

    internal static unsafe short* Allocate(std.fo* s, ulong _Count)
    {
        return (short*)cap(caq(_Count));
    }

    internal static unsafe void Deallocate(std.fo* s, short* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 2ul);
    }

    internal static unsafe std.fp* GetAllocator(std.ec* s)
    {
        return GetFirstConst((std.gn*)s);
    }

    /// <summary>
    /// The byte count for one-byte elements comes from car; Deallocate below passes _Count
    /// unchanged, because element and byte counts match.
    /// </summary>
    internal static unsafe byte* Allocate(std.fp* s, ulong _Count)
    {
        return (byte*)cap(car(_Count));
    }

    internal static unsafe void Deallocate(std.fp* s, byte* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count);
    }

    internal static unsafe std.cy* GetAllocator(std.eb* s)
    {
        return GetFirstConst((std.go*)s);
    }

    /// <summary>
    /// Bit capacity derived from the word count that cdb returns for the backing uint storage.
    /// Words are multiplied by 32 only when there are at most 288230376151711743 (2^58 - 1) of
    /// them, which keeps the product below 2^63; larger counts are capped at long.MaxValue.
    /// Example: 3 words give 96 bits.
    /// </summary>
    internal static unsafe ulong MaxSize(std.ea* s)
    {
        ulong words = cdb((std.eg*)s);
        if (words > 288230376151711743ul)
        {
            return 9223372036854775807ul;
        }
        return words * 32ul;
    }

    internal static unsafe int* Allocate(std.fm* s, ulong _Count)
    {
        return (int*)cap(cao(_Count));
    }

    internal static unsafe void Deallocate(std.fm* s, int* _Ptr, ulong _Count)
    {
        bxg((void*)_Ptr, _Count * 4ul);
    }

    /// <summary>
    /// The Unfancy and Forward helpers from here on are identities: raw pointers are already plain,
    /// so each returns its argument unchanged.
    /// </summary>
    internal static unsafe double* UnfancyDouble(double* _Val)
    {
        return _Val;
    }

    internal static unsafe double** ForwardPointerDouble(double** _Arg)
    {
        return _Arg;
    }

    internal static unsafe double* ForwardDouble(double* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Ignores the allocator and copies the value at s into the slot at _Ptr through
    /// ConstructAtDouble; the other Construct overloads work the same way for their element types.
    /// </summary>
    internal static unsafe void Construct(std.fe* allocator, double* _Ptr, double* s)
    {
        ConstructAtDouble(_Ptr, ForwardDouble(s));
    }

    internal static unsafe double* UnfancyDouble2(double* _Val)
    {
        return _Val;
    }

    internal static unsafe double** ForwardPointerDouble2(double** _Arg)
    {
        return _Arg;
    }

    internal static unsafe double* ForwardDouble2(double* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.ff* allocator, double* _Ptr, double* s)
    {
        ConstructAtDouble2(_Ptr, ForwardDouble2(s));
    }

    internal static unsafe float* UnfancySingle(float* _Val)
    {
        return _Val;
    }

    internal static unsafe float** ForwardPointerSingle(float** _Arg)
    {
        return _Arg;
    }

    internal static unsafe float* ForwardSingle(float* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fg* allocator, float* _Ptr, float* s)
    {
        ConstructAtSingle(_Ptr, ForwardSingle(s));
    }

    internal static unsafe ulong* UnfancyUInt64(ulong* _Val)
    {
        return _Val;
    }

    internal static unsafe ulong** ForwardPointerUInt64(ulong** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ulong* ForwardUInt64(ulong* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fh* allocator, ulong* _Ptr, ulong* s)
    {
        ConstructAtUInt64(_Ptr, ForwardUInt64(s));
    }

    internal static unsafe long* UnfancyInt64(long* _Val)
    {
        return _Val;
    }

    internal static unsafe long** ForwardPointerInt64(long** _Arg)
    {
        return _Arg;
    }

    internal static unsafe long* ForwardInt64(long* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fi* allocator, long* _Ptr, long* s)
    {
        ConstructAtInt64(_Ptr, ForwardInt64(s));
    }

    internal static unsafe uint* UnfancyUInt32(uint* _Val)
    {
        return _Val;
    }

    internal static unsafe uint** ForwardPointerUInt32(uint** _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* ForwardUInt32(uint* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fj* allocator, uint* _Ptr, uint* s)
    {
        ConstructAtUInt32(_Ptr, ForwardUInt32(s));
    }

    internal static unsafe int* UnfancyInt32(int* _Val)
    {
        return _Val;
    }

    internal static unsafe int** ForwardPointerInt32(int** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* ForwardInt32(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fk* allocator, int* _Ptr, int* s)
    {
        ConstructAtInt32(_Ptr, ForwardInt32(s));
    }

    internal static unsafe uint* UnfancyUInt32_2(uint* _Val)
    {
        return _Val;
    }

    internal static unsafe uint** ForwardPointerUInt32_2(uint** _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* ForwardUInt32_2(uint* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fl* allocator, uint* _Ptr, uint* s)
    {
        ConstructAtUInt32_2(_Ptr, ForwardUInt32_2(s));
    }

    internal static unsafe int* UnfancyInt32_2(int* _Val)
    {
        return _Val;
    }

    internal static unsafe int** ForwardPointerInt32_2(int** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* ForwardInt32_2(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fm* allocator, int* _Ptr, int* s)
    {
        ConstructAtInt32_2(_Ptr, ForwardInt32_2(s));
    }

    internal static unsafe ushort* UnfancyUInt16(ushort* _Val)
    {
        return _Val;
    }

    internal static unsafe ushort** ForwardPointerUInt16(ushort** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ushort* ForwardUInt16(ushort* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fn* allocator, ushort* _Ptr, ushort* s)
    {
        ConstructAtUInt16(_Ptr, ForwardUInt16(s));
    }

    internal static unsafe short* UnfancyInt16(short* _Val)
    {
        return _Val;
    }

    internal static unsafe short** ForwardPointerInt16(short** _Arg)
    {
        return _Arg;
    }

    internal static unsafe short* ForwardInt16(short* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fo* allocator, short* _Ptr, short* s)
    {
        ConstructAtInt16(_Ptr, ForwardInt16(s));
    }

    internal static unsafe byte* UnfancyByte(byte* _Val)
    {
        return _Val;
    }

    internal static unsafe byte** ForwardPointerByte(byte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe byte* ForwardByte(byte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.fp* allocator, byte* _Ptr, byte* s)
    {
        ConstructAtByte(_Ptr, ForwardByte(s));
    }

    internal static unsafe sbyte* UnfancySByte(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte** ForwardPointerSByte(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte* ForwardSByte(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Construct(std.cy* allocator, sbyte* _Ptr, sbyte* s)
    {
        ConstructAtSByte(_Ptr, ForwardSByte(s));
    }

    /// <summary>
    /// Empty: no check is made on these iterator ranges.
    /// </summary>
    internal static unsafe void VerifyRange(std.dy* _First, std.dy* _Last)
    {
    }

    /// <summary>
    /// Guards the multiply: any count above 2305843009213693951 (ulong.MaxValue / 8) would overflow
    /// 64 bits once multiplied by 8, so such counts reach cpx first. Example: 4 elements give 32
    /// bytes.
    /// </summary>
    internal static ulong GetByteCount8(ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            cpx();
        }
        return _Count * 8ul;
    }

    internal static unsafe std.fe* GetFirstConst(std.gd* s)
    {
        return (std.fe*)s;
    }

    internal static unsafe std.ff* GetFirstConst(std.ge* s)
    {
        return (std.ff*)s;
    }

    internal static unsafe std.fg* GetFirstConst(std.gf* s)
    {
        return (std.fg*)s;
    }

    internal static unsafe std.fh* GetFirstConst(std.gg* s)
    {
        return (std.fh*)s;
    }

    internal static unsafe std.fi* GetFirstConst(std.gh* s)
    {
        return (std.fi*)s;
    }

    internal static unsafe std.fj* GetFirstConst(std.gi* s)
    {
        return (std.fj*)s;
    }

    internal static unsafe std.fk* GetFirstConst(std.gj* s)
    {
        return (std.fk*)s;
    }

    internal static unsafe std.fm* GetFirstConst(std.gk* s)
    {
        return (std.fm*)s;
    }

    internal static unsafe std.fn* GetFirstConst(std.gl* s)
    {
        return (std.fn*)s;
    }

    internal static unsafe std.fo* GetFirstConst(std.gm* s)
    {
        return (std.fo*)s;
    }

    internal static unsafe std.fp* GetFirstConst(std.gn* s)
    {
        return (std.fp*)s;
    }

    internal static unsafe std.cy* GetFirstConst(std.go* s)
    {
        return (std.cy*)s;
    }

    /// <summary>
    /// Builds the bit reference in storage the caller provides, via bvk, and returns that same
    /// result pointer, so the caller owns its lifetime.
    /// </summary>
    internal static unsafe std.fd* Dereference(std.dy* s, std.fd* result)
    {
        bvk(result, (std.ep*)s);
        return result;
    }

    internal static unsafe std.fl* GetFirstConst(std.gp* s)
    {
        return (std.fl*)s;
    }

    internal static unsafe double* ConstructAtDouble(double* _Location, double* s)
    {
        double* target = (double*)@new(8ul, (void*)_Location);
        double* source = ForwardDouble(s);
        *target = *source;
        return target;
    }

    internal static unsafe double* ConstructAtDouble2(double* _Location, double* s)
    {
        double* target = (double*)@new(8ul, (void*)_Location);
        double* source = ForwardDouble2(s);
        *target = *source;
        return target;
    }

    internal static unsafe float* ConstructAtSingle(float* _Location, float* s)
    {
        float* target = (float*)@new(4ul, (void*)_Location);
        float* source = ForwardSingle(s);
        *target = *source;
        return target;
    }

    internal static unsafe ulong* ConstructAtUInt64(ulong* _Location, ulong* s)
    {
        ulong* target = (ulong*)@new(8ul, (void*)_Location);
        ulong* source = ForwardUInt64(s);
        *target = *source;
        return target;
    }

    internal static unsafe long* ConstructAtInt64(long* _Location, long* s)
    {
        long* target = (long*)@new(8ul, (void*)_Location);
        long* source = ForwardInt64(s);
        *target = *source;
        return target;
    }

    internal static unsafe uint* ConstructAtUInt32(uint* _Location, uint* s)
    {
        uint* target = (uint*)@new(4ul, (void*)_Location);
        uint* source = ForwardUInt32(s);
        *target = *source;
        return target;
    }

    internal static unsafe int* ConstructAtInt32(int* _Location, int* s)
    {
        int* target = (int*)@new(4ul, (void*)_Location);
        int* source = ForwardInt32(s);
        *target = *source;
        return target;
    }

    internal static unsafe uint* ConstructAtUInt32_2(uint* _Location, uint* s)
    {
        uint* target = (uint*)@new(4ul, (void*)_Location);
        uint* source = ForwardUInt32_2(s);
        *target = *source;
        return target;
    }

    internal static unsafe int* ConstructAtInt32_2(int* _Location, int* s)
    {
        int* target = (int*)@new(4ul, (void*)_Location);
        int* source = ForwardInt32_2(s);
        *target = *source;
        return target;
    }

    internal static unsafe ushort* ConstructAtUInt16(ushort* _Location, ushort* s)
    {
        ushort* target = (ushort*)@new(2ul, (void*)_Location);
        ushort* source = ForwardUInt16(s);
        *target = *source;
        return target;
    }

    internal static unsafe short* ConstructAtInt16(short* _Location, short* s)
    {
        short* target = (short*)@new(2ul, (void*)_Location);
        short* source = ForwardInt16(s);
        *target = *source;
        return target;
    }

    internal static unsafe byte* ConstructAtByte(byte* _Location, byte* s)
    {
        byte* target = (byte*)@new(1ul, (void*)_Location);
        byte* source = ForwardByte(s);
        *target = *source;
        return target;
    }

    internal static unsafe sbyte* ConstructAtSByte(sbyte* _Location, sbyte* s)
    {
        sbyte* target = (sbyte*)@new(1ul, (void*)_Location);
        sbyte* source = ForwardSByte(s);
        *target = *source;
        return target;
    }

    internal static unsafe std.dy* ForwardIterator(std.dy* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Advances in place through the base-iterator step and returns the same pointer, as a prefix
    /// increment does.
    /// </summary>
    internal static unsafe std.dy* Increment(std.dy* s)
    {
        IncrementBase((std.dj*)s);
        return s;
    }

    /// <summary>
    /// Reads the right-hand bit through bvj and hands the bool to the overload below, so assigning
    /// one bit to another copies the value, not the reference.
    /// </summary>
    internal static unsafe std.fd* AssignBit(std.fd* s, std.fd* _Right)
    {
        return AssignBit(s, bvj(_Right));
    }

    /// <summary>
    /// The advance itself is done by cps; s is returned for chaining.
    /// </summary>
    internal static unsafe std.dj* IncrementBase(std.dj* s)
    {
        cps(s);
        return s;
    }

    /// <summary>
    /// Sets or clears a single bit. For true, the mask from bxk is ORed into the word from bxl; for
    /// false, the complement of the mask is ANDed in, leaving the word's other bits untouched.
    /// Example: mask 0x4 on word 0x1 gives 0x5 when setting, and ~0x4 on 0x5 gives 0x1 when
    /// clearing.
    /// </summary>
    internal static unsafe std.fd* AssignBit(std.fd* s, [MarshalAs(UnmanagedType.U1)] bool _Val)
    {
        if (_Val)
        {
            uint mask = bxk(s);
            uint* word = bxl(s);
            *word |= mask;
        }
        else
        {
            uint mask = ~bxk(s);
            uint* word = bxl(s);
            *word &= mask;
        }
        return s;
    }

    internal static unsafe void* AllocateBytes(ulong _Bytes)
    {
        return @new(_Bytes);
    }

    /// <summary>
    /// These iterators keep no container link, so null is returned, and OrphanAll and
    /// AdoptContainer below do nothing.
    /// </summary>
    internal static unsafe std._Container_base0* GetContainer(std._Iterator_base0* s)
    {
        return null;
    }

    /// <summary>
    /// Placement form: ignores _Size and returns _Where, so construction writes into storage that
    /// already exists.
    /// </summary>
    internal static unsafe void* @new(ulong _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Reports that iterators here carry no checking.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCheckedIterator()
    {
        return false;
    }

    internal static unsafe void OrphanAll(std._Container_base0* s)
    {
    }

    internal static unsafe void AdoptContainer(std._Iterator_base0* s, void* container)
    {
    }

    /// <summary>
    /// Wrapper teardown is handed to the shared base routine cvv; most Destroy methods below end
    /// there too, directly or through a chain.
    /// </summary>
    internal static unsafe void DestroyPrivateBlock(CDcmPrivateBlock* s)
    {
        cvv((CDicomInteropBase*)s);
    }

    /// <summary>
    /// Copy assignment. The source's managed object is fetched through eqr and unwrapped before cvz
    /// runs on the target, so it is already held in a local even if both pointers are the same. The
    /// target then gets a fresh handle to that same object, and s is returned for chaining.
    /// </summary>
    internal static unsafe CDcmPrivateBlock* AssignPrivateBlock(CDcmPrivateBlock* s, CDcmPrivateBlock* crSource)
    {
        _fenlaVik.Interfaces.IDcmPrivateBlock block = UnwrapPrivateBlock(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)s);
        WrapPrivateBlock(block, (void**)s);
        return s;
    }

    /// <summary>
    /// Allocates an 8-byte block, stores a GCHandle to clr in it and writes the block address to
    /// *rpWrapper. If the allocation returns null, null is written and no handle is made. The
    /// result is always true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WrapPrivateBlock(_fenlaVik.Interfaces.IDcmPrivateBlock clr, void** rpWrapper)
    {
        gq* memory = (gq*)@new(8ul);
        bool constructed = false;
        gq* wrapper;
        try
        {
            // constructed becomes true only after the handle is stored, so an exception from
            // InitPrivateBlockHandle leaves it false.
            wrapper = memory != null ? InitPrivateBlockHandle(memory, clr) : null;
            constructed = true;
        }
        finally
        {
            // Frees the block only on failure; on success the block passes to the caller through
            // *rpWrapper.
            if (!constructed)
            {
                delete((void*)memory, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    /// <summary>
    /// Reverses WrapPrivateBlock, so the pointer must be one that method produced.
    /// </summary>
    internal static unsafe _fenlaVik.Interfaces.IDcmPrivateBlock UnwrapPrivateBlock(void* cpWrapper)
    {
        return GetPrivateBlock((gq*)cpWrapper);
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.Interfaces.IDcmPrivateBlock GetPrivateBlock(gq* s)
    {
        // The block's first 8 bytes hold the handle value that InitPrivateBlockHandle wrote.
        // Converting it back to a GCHandle and reading Target yields the managed object; the cast
        // throws InvalidCastException if the handle holds another type.
        nint pointer = new IntPtr(*(long*)s);
        GCHandle handle = (GCHandle)pointer;
        return (_fenlaVik.Interfaces.IDcmPrivateBlock)handle.Target;
    }

    internal static unsafe gq* InitPrivateBlockHandle(gq* s, _fenlaVik.Interfaces.IDcmPrivateBlock block)
    {
        // GCHandle.Alloc without a type gives a Normal handle, which keeps the managed object from
        // being collected until the handle is freed. Storing it as a long fills the 8-byte layout
        // that GetPrivateBlock reads back.
        nint handle = (nint)GCHandle.Alloc((object)block);
        *(long*)s = handle;
        return s;
    }

    /// <summary>
    /// Same steps as AssignPrivateBlock, with bmo and bmp doing the unwrap and the wrap for
    /// sequences.
    /// </summary>
    internal static unsafe CDcmSequence* AssignSequence(CDcmSequence* s, CDcmSequence* crSource)
    {
        _fenlaVik.Interfaces.IDcmSequence sequence = bmo(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)s);
        bmp(sequence, (void**)s);
        return s;
    }

    internal static unsafe void DestroyCTWriter(CDicomCTWriter* s)
    {
        cvv((CDicomInteropBase*)s);
    }

    /// <summary>
    /// Base construction runs through cvu; s is returned so derived constructors such as
    /// ConstructNativeDirectorySource can chain on it.
    /// </summary>
    internal static unsafe INativeTarget* ConstructNativeTarget(INativeTarget* s)
    {
        cvu((CDicomInteropBase*)s);
        return s;
    }

    internal static unsafe void DestroyNativeTarget(INativeTarget* s)
    {
        cvv((CDicomInteropBase*)s);
    }

    internal static unsafe void DestroyLocalizerInitData(CLocalizerInitData* s)
    {
        cvv((CDicomInteropBase*)s);
    }

    internal static unsafe INativeSource* ConstructNativeSource(INativeSource* s)
    {
        cvu((CDicomInteropBase*)s);
        return s;
    }

    internal static unsafe void DestroyNativeSource(INativeSource* s)
    {
        cvv((CDicomInteropBase*)s);
    }

    /// <summary>
    /// A directory source is constructed as a plain native source; its Destroy counterpart runs the
    /// same chain.
    /// </summary>
    internal static unsafe INativeDirectorySource* ConstructNativeDirectorySource(INativeDirectorySource* s)
    {
        ConstructNativeSource((INativeSource*)s);
        return s;
    }

    internal static unsafe void DestroyNativeDirectorySource(INativeDirectorySource* s)
    {
        DestroyNativeSource((INativeSource*)s);
    }

    /// <summary>
    /// Zoom images are torn down with dxe on the image base.
    /// </summary>
    internal static unsafe void DestroyZoomImage(CWSIZoomImage* s)
    {
        dxe((CWSIImageBase*)s);
    }

    /// <summary>
    /// A localizer image reuses the zoom image teardown path unchanged.
    /// </summary>
    internal static unsafe void DestroyLocalizerImage(CWSILocalizerImage* s)
    {
        DestroyZoomImage((CWSIZoomImage*)s);
    }

    /// <summary>
    /// Constructed through the shared base routine cvu, like the native sources and targets.
    /// </summary>
    internal static unsafe CDicomCTWriter* ConstructCTWriter(CDicomCTWriter* s)
    {
        cvu((CDicomInteropBase*)s);
        return s;
    }

    /// <summary>
    /// Same assignment steps as AssignPrivateBlock for CT writers: unwrap the source, run cvz on
    /// the target, then wrap a new handle.
    /// </summary>
    internal static unsafe CDicomCTWriter* AssignCTWriter(CDicomCTWriter* s, CDicomCTWriter* crSource)
    {
        _fenlaVik.DicomCTWriter writer = UnwrapCTWriter(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)s);
        WrapCTWriter(writer, (void**)s);
        return s;
    }

    /// <summary>
    /// The buffer address and length come from crf and crg and go to the managed writer together
    /// with the literal path text and the frame number widened to long. rhResult and rstrResult are
    /// not written, and 0 is returned.
    /// </summary>
    internal static unsafe int WriteFrame(CDicomCTWriter* s, ImageBufferHandler.CSeStreamBuffer* crbufLabelPicture, int framenumber, int* rhResult, ATL.cp* rstrResult)
    {
        void* buffer = crf(crbufLabelPicture);
        int length = crg(crbufLabelPicture);
        nint pointer = new IntPtr(buffer);
        string path = "strFullPath";
        // The first pointer-sized field of s holds the wrapper block, which UnwrapCTWriter
        // resolves to the managed writer.
        UnwrapCTWriter(*(void**)s).WriteFrame(pointer, length, path, (long)framenumber);
        return 0;
    }

    /// <summary>
    /// Forwards to the managed writer's Cancel through the same first-field wrapper and returns 0.
    /// </summary>
    internal static unsafe int CancelCTWriter(CDicomCTWriter* s)
    {
        UnwrapCTWriter(*(void**)s).Cancel();
        return 0;
    }

    /// <summary>
    /// Decodes a wrapper block into the FileTarget its handle refers to.
    /// </summary>
    internal static unsafe _fenlaVik.FileTarget UnwrapFileTarget(void* cpWrapper)
    {
        return GetFileTarget((gt*)cpWrapper);
    }

    /// <summary>
    /// Same allocate, initialize and free-on-failure steps as WrapPrivateBlock, here holding a
    /// handle to a DicomCTWriter.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WrapCTWriter(_fenlaVik.DicomCTWriter clr, void** rpWrapper)
    {
        gs* memory = (gs*)@new(8ul);
        bool constructed = false;
        gs* wrapper;
        try
        {
            wrapper = memory != null ? InitCTWriterHandle(memory, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe _fenlaVik.DicomCTWriter UnwrapCTWriter(void* cpWrapper)
    {
        return GetCTWriter((gs*)cpWrapper);
    }

    internal static unsafe _fenlaVik.DicomWSIWriter UnwrapWSIWriter(void* cpWrapper)
    {
        return GetWSIWriter((gr*)cpWrapper);
    }

    /// <summary>
    /// Returns the character pointer stored in the first field of s.
    /// </summary>
    internal static unsafe char* GetString(ATL.cx* s)
    {
        return *(char**)s;
    }

    /// <summary>
    /// Identity forwarding overloads.
    /// </summary>
    internal static unsafe ATL.cp* Forward(ATL.cp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe INativeTarget* Forward(INativeTarget* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* Forward(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* Forward(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same handle decode as GetPrivateBlock; the cast fails if the handle holds something other
    /// than a DicomWSIWriter.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.DicomWSIWriter GetWSIWriter(gr* s)
    {
        nint pointer = new IntPtr(*(long*)s);
        GCHandle handle = (GCHandle)pointer;
        return (_fenlaVik.DicomWSIWriter)handle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.DicomCTWriter GetCTWriter(gs* s)
    {
        nint pointer = new IntPtr(*(long*)s);
        GCHandle handle = (GCHandle)pointer;
        return (_fenlaVik.DicomCTWriter)handle.Target;
    }

    /// <summary>
    /// Stores a Normal GCHandle to the writer in the block's first 8 bytes, where GetCTWriter reads
    /// it back.
    /// </summary>
    internal static unsafe gs* InitCTWriterHandle(gs* s, _fenlaVik.DicomCTWriter writer)
    {
        nint handle = (nint)GCHandle.Alloc((object)writer);
        *(long*)s = handle;
        return s;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.FileTarget GetFileTarget(gt* s)
    {
        nint pointer = new IntPtr(*(long*)s);
        GCHandle handle = (GCHandle)pointer;
        return (_fenlaVik.FileTarget)handle.Target;
    }

    /// <summary>
    /// Placement delete: placement new allocated nothing, so there is nothing to free.
    /// </summary>
    internal static unsafe void delete(void* memory, void* where, c.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(ulong size, void* _Where, c.__clr_placement_new_t placement)
    {
        return _Where;
    }

    /// <summary>
    /// HTTP target teardown goes through the native target base.
    /// </summary>
    internal static unsafe void DestroyHttpTarget(CDicomHttpTarget* s)
    {
        DestroyNativeTarget((INativeTarget*)s);
    }

    /// <summary>
    /// Assignment for HTTP targets: the source object is read first, cvz then runs on the target,
    /// and a new handle is wrapped into s.
    /// </summary>
    internal static unsafe CDicomHttpTarget* AssignHttpTarget(CDicomHttpTarget* s, CDicomHttpTarget* Target)
    {
        _fenlaVik.DicomHttpTarget target = UnwrapHttpTarget(eqr((CDicomInteropBase*)Target));
        cvz((CDicomInteropBase*)s);
        WrapHttpTarget(target, (void**)s);
        return s;
    }

    /// <summary>
    /// Same allocate, initialize and free-on-failure pattern, holding a handle to a
    /// DicomHttpTarget.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WrapHttpTarget(_fenlaVik.DicomHttpTarget clr, void** rpWrapper)
    {
        gu* memory = (gu*)@new(8ul);
        bool constructed = false;
        gu* wrapper;
        try
        {
            wrapper = memory != null ? InitHttpTargetHandle(memory, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe _fenlaVik.DicomHttpTarget UnwrapHttpTarget(void* cpWrapper)
    {
        return GetHttpTarget((gu*)cpWrapper);
    }

    /// <summary>
    /// Decodes the stored handle value back to the HTTP target object; the cast throws for any
    /// other type.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.DicomHttpTarget GetHttpTarget(gu* s)
    {
        nint pointer = new IntPtr(*(long*)s);
        GCHandle handle = (GCHandle)pointer;
        return (_fenlaVik.DicomHttpTarget)handle.Target;
    }

    internal static unsafe gu* InitHttpTargetHandle(gu* s, _fenlaVik.DicomHttpTarget target)
    {
        nint handle = (nint)GCHandle.Alloc((object)target);
        *(long*)s = handle;
        return s;
    }

    /// <summary>
    /// Node target teardown also goes through the native target base.
    /// </summary>
    internal static unsafe void DestroyNodeTarget(CDicomNodeTarget* s)
    {
        DestroyNativeTarget((INativeTarget*)s);
    }

    /// <summary>
    /// Same read-source, cvz, rewrap order as the other Assign methods, for node targets.
    /// </summary>
    internal static unsafe CDicomNodeTarget* AssignNodeTarget(CDicomNodeTarget* s, CDicomNodeTarget* crSource)
    {
        _fenlaVik.DicomNodeTarget target = UnwrapNodeTarget(eqr((CDicomInteropBase*)crSource));
        cvz((CDicomInteropBase*)s);
        WrapNodeTarget(target, (void**)s);
        return s;
    }

    /// <summary>
    /// Same pattern as WrapHttpTarget, holding a handle to a DicomNodeTarget.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WrapNodeTarget(_fenlaVik.DicomNodeTarget clr, void** rpWrapper)
    {
        gv* memory = (gv*)@new(8ul);
        bool constructed = false;
        gv* wrapper;
        try
        {
            wrapper = memory != null ? InitNodeTargetHandle(memory, clr) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory, 8ul);
            }
        }
        *rpWrapper = wrapper;
        return true;
    }

    internal static unsafe _fenlaVik.DicomNodeTarget UnwrapNodeTarget(void* cpWrapper)
    {
        return GetNodeTarget((gv*)cpWrapper);
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.DicomNodeTarget GetNodeTarget(gv* s)
    {
        nint pointer = new IntPtr(*(long*)s);
        GCHandle handle = (GCHandle)pointer;
        return (_fenlaVik.DicomNodeTarget)handle.Target;
    }

    /// <summary>
    /// Allocates a Normal GCHandle for the target and stores it in the block's first 8 bytes for
    /// GetNodeTarget.
    /// </summary>
    internal static unsafe gv* InitNodeTargetHandle(gv* s, _fenlaVik.DicomNodeTarget target)
    {
        nint handle = (nint)GCHandle.Alloc((object)target);
        *(long*)s = handle;
        return s;
    }

    internal static unsafe void DestroyAnnotations(CWSIAnnotations* s)
    {
        cvv((CDicomInteropBase*)s);
    }

    /// <summary>
    /// Passes 0 as the second argument to diq.
    /// </summary>
    internal static unsafe void DeleteAnnotations(CWSIAnnotations* s)
    {
        diq(s, 0);
    }

    /// <summary>
    /// The directory source is torn down through the directory and native source chain, which ends
    /// in cvv.
    /// </summary>
    internal static unsafe void DestroyDirectorySource(CDirectorySource* s)
    {
        DestroyNativeDirectorySource((INativeDirectorySource*)s);
    }

    /// <summary>
    /// Resolves the managed directory source through cur from the first field of s and writes its
    /// IsIncrementalMortonCode answer to *IsIncrementalPtr, so that pointer must be writable.
    /// Returns 0.
    /// </summary>
    internal static unsafe int IsIncrementalMortonCode(CDirectorySource* s, bool* IsIncrementalPtr)
    {
        *IsIncrementalPtr = cur(*(void**)s).IsIncrementalMortonCode();
        return 0;
    }

    /// <summary>
    /// Calls Close on the same managed object and returns 0.
    /// </summary>
    internal static unsafe int CloseDirectorySource(CDirectorySource* s)
    {
        cur(*(void**)s).Close();
        return 0;
    }
}
