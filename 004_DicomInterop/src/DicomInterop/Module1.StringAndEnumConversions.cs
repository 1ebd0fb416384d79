/*
 * Converts native-side values into managed ones and supplies the small memory and iterator helpers
 * that native containers here rely on. The eal overloads map native enum values, native enum
 * arrays and raw byte buffers to their managed counterparts; each returns false when a value has
 * no match or a buffer is missing or empty. Other methods pick growth targets, bound element
 * counts so byte totals fit in 64 bits, build elements in slots obtained through @new, and step
 * iterators with an 8-byte stride. A further group reads an 8-byte value from a native wrapper,
 * treats it as a GCHandle and returns the managed object it targets.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Picks a capacity from the duy value (size) and the dsi value (capacity). If the size plus
    /// half of it would pass the capacity, the capacity comes back unchanged. Otherwise the result
    /// is the larger of size plus half and _Newsize. Example: size 10, capacity 100 gives 15 for
    /// _Newsize 12, and 40 for _Newsize 40. Size 80, capacity 100 returns 100, because 80 &gt; 100
    /// - 40.
    /// </summary>
    internal static ulong dsh(std.ib* s, ulong _Newsize)
    {
      ulong _Size = duy(s);
      ulong _Oldcapacity = dsi(s);
      ulong _Exp = _Size >> 1;
      if (_Size > _Oldcapacity - _Exp)
      {
        return _Oldcapacity;
      }
      else
      {
        ulong _Ex = _Exp + _Size;
        if (_Ex < _Newsize)
          return _Newsize;
        else
          return _Ex;
      }
    }

    internal static unsafe void dsk(std.ia* s, std.cn* first, std.cn* last)
    {
    }

    /// <summary>
    /// Same growth rule as dsh, with the size from dvb and the capacity from dso.
    /// </summary>
    internal static ulong dsn(std.ia* s, ulong _Newsize)
    {
      ulong _Size = dvb(s);
      ulong _Oldcapacity = dso(s);
      ulong _Exp = _Size >> 1;
      if (_Size > _Oldcapacity - _Exp)
      {
        return _Oldcapacity;
      }
      else
      {
        ulong _Ex = _Exp + _Size;
        if (_Ex < _Newsize)
          return _Newsize;
        else
          return _Ex;
      }
    }

    internal static unsafe void dsp(std.hz* s, GraphType* first, GraphType* last)
    {
    }

    /// <summary>
    /// Same growth rule as dsh, with the size from dve and the capacity from dst.
    /// </summary>
    internal static ulong dss(std.hz* s, ulong _Newsize)
    {
      ulong _Size = dve(s);
      ulong _Oldcapacity = dst(s);
      ulong _Exp = _Size >> 1;
      if (_Size > _Oldcapacity - _Exp)
      {
        return _Oldcapacity;
      }
      else
      {
        ulong _Ex = _Exp + _Size;
        if (_Ex < _Newsize)
          return _Newsize;
        else
          return _Ex;
      }
    }

    internal static unsafe void dsu(std.hy* s, std.cm* first, std.cm* last)
    {
    }

    /// <summary>
    /// Same growth rule as dsh, with the size from dvh and the capacity from dsz.
    /// </summary>
    internal static ulong dsy(std.hy* s, ulong _Newsize)
    {
      ulong _Size = dvh(s);
      ulong _Oldcapacity = dsz(s);
      ulong _Exp = _Size >> 1;
      if (_Size > _Oldcapacity - _Exp)
      {
        return _Oldcapacity;
      }
      else
      {
        ulong _Ex = _Exp + _Size;
        if (_Ex < _Newsize)
          return _Newsize;
        else
          return _Ex;
      }
    }

    /// <summary>
    /// Reports long.MaxValue, 9223372036854775807, as the count limit; the allocator argument is
    /// never read.
    /// </summary>
    internal static ulong dtb(std.cz* allocator)
    {
      return unchecked (long.MaxValue );
    }

    /// <summary>
    /// Pure pointer reinterpretation: s is cast and erm casts it once more, so no memory is read.
    /// </summary>
    internal static unsafe std.cz* erf(std.cn* s)
    {
      return erm((std.ct*) s);
    }

    internal static unsafe std.cy* erg(std.cm* s)
    {
      return ern((std.cv*) s);
    }

    /// <summary>
    /// Copies a single byte from _Right to _Left.
    /// </summary>
    internal static void dtd(sbyte* _Left, sbyte* _Right)
    {
      *_Left = *_Right;
    }

    /// <summary>
    /// Copies one 2-byte char through ushort, so the code unit is moved bit for bit.
    /// </summary>
    internal static void dte(char* _Left, char* _Right)
    {
      *((ushort*) _Left) = *((ushort*) _Right);
    }

    /// <summary>
    /// Hands bxg the buffer and its byte total, two bytes per char (10 chars gives 20); s is not
    /// used.
    /// </summary>
    internal static unsafe void dtf(std.cz* s, char* _Ptr, ulong _Count)
    {
      bxg(_Ptr, _Count * 2UL);
    }

    /// <summary>
    /// Runs djr on s first. Only when bit 0 of flags is set are s and its 24-byte size passed to
    /// delete; other bits are ignored. s is returned either way, so the result does not show
    /// whether delete ran.
    /// </summary>
    internal static unsafe void* dtg(std.hy* s, uint flags)
    {
      djr(s);
      if (((int) flags & 1) != 0)
        delete(s, 24UL);
      return s;
    }

    /// <summary>
    /// Same flag rule as dtg: djg runs first, and delete with 24 bytes follows only when bit 0 is
    /// set.
    /// </summary>
    internal static unsafe void* dth(std.em* s, uint flags)
    {
      djg(s);
      if (((int) flags & 1) != 0)
        delete(s, 24UL);
      return s;
    }

    /// <summary>
    /// Same flag rule as dtg: djv runs first, and delete with 32 bytes follows only when bit 0 is
    /// set.
    /// </summary>
    internal static unsafe void* dti(std.cn* s, uint flags)
    {
      djv(s);
      if (((int) flags & 1) != 0)
        delete(s, 32UL);
      return s;
    }

    /// <summary>
    /// Same flag rule as dtg: dkb runs first, and delete with 32 bytes follows only when bit 0 is
    /// set.
    /// </summary>
    internal static unsafe void* dtj(std.cm* s, uint flags)
    {
      dkb(s);
      if (((int) flags & 1) != 0)
        delete(s, 32UL);
      return s;
    }

    /// <summary>
    /// Returns its argument as is; the other one-line pass-through helpers below do the same for
    /// their own types.
    /// </summary>
    internal static std.hy* dtk(std.hy* _Val)
    {
      return _Val;
    }

    internal static unsafe std.hy* dtl(std.hy* _Location, std.hy* s)
    {
      return erp((std.hy*) @new(24UL, _Location), dmq(s));
    }

    /// <summary>
    /// Same slot step as dtl, but djs fills the slot from dmt(s).
    /// </summary>
    internal static unsafe std.hy* dtn(std.hy* _Location, std.hy* s)
    {
      return djs((std.hy*) @new(24UL, _Location), dmt(s));
    }

    internal static std.em* dto(std.em* _Val)
    {
      return _Val;
    }

    internal static unsafe std.em* dtp(std.em* _Location, std.em* s)
    {
      return ero((std.em*) @new(24UL, _Location), dmy(s));
    }

    /// <summary>
    /// Same slot step as dtp, but djh fills the slot from dnb(s).
    /// </summary>
    internal static unsafe std.em* dtr(std.em* _Location, std.em* s)
    {
      return djh((std.em*) @new(24UL, _Location), dnb(s));
    }

    /// <summary>
    /// Only _Ptr reaches dvk; the allocator argument is ignored.
    /// </summary>
    internal static unsafe void dts(std.ff* allocator, double* _Ptr)
    {
      dvk(_Ptr);
    }

    internal static std.cn* dtt(std.cn* _Val)
    {
      return _Val;
    }

    internal static unsafe std.cn* dtu(std.cn* _Location, std.cn* s)
    {
      return djy((std.cn*) @new(32UL, _Location), dni(s));
    }

    internal static GraphType* dtw(GraphType* _Val)
    {
      return _Val;
    }

    /// <summary>
    /// Fills a 4-byte slot by copying the source's 4 bytes as an int, so the GraphType value is
    /// duplicated bit for bit without calling any constructor helper.
    /// </summary>
    internal static unsafe GraphType* dtx(GraphType* _Location, GraphType* s)
    {
      GraphType* _Ptr = (GraphType*) @new(4UL, _Location);
      GraphType* _Arg = dnn(s);
      *((int*) _Ptr) = *((int*) _Arg);
      return _Ptr;
    }

    /// <summary>
    /// Reads the pointer stored at _Val and returns it through dvl, which passes it on unchanged.
    /// </summary>
    internal static GraphType* dtz(GraphType** _Val)
    {
      return dvl(*_Val);
    }

    internal static unsafe std.cm* dub(std.cm* _Location, std.cm* s)
    {
      return eqy((std.cm*) @new(32UL, _Location), dns(s));
    }

    /// <summary>
    /// Only _Ptr reaches dvo; the allocator argument is ignored.
    /// </summary>
    internal static unsafe void dud(std.ig* allocator, std.cm* _Ptr)
    {
      dvo(_Ptr);
    }

    /// <summary>
    /// Largest count whose 24-byte total fits in a ulong: 768614336404564650 × 24 =
    /// 18446744073709551600, which is 16 below 2^64. dvp checks against the same bound.
    /// </summary>
    internal static ulong duq(std.ih* allocator)
    {
      return unchecked (768614336404564650L );
    }

    /// <summary>
    /// Same 24-byte bound as duq.
    /// </summary>
    internal static ulong dur(std.ii* allocator)
    {
      return unchecked (768614336404564650L );
    }

    /// <summary>
    /// Largest count of 32-byte elements that fits in a ulong: 576460752303423487 × 32 =
    /// 18446744073709551584. dvt uses the same bound.
    /// </summary>
    internal static ulong dus(std.ij* allocator)
    {
      return unchecked (576460752303423487L );
    }

    /// <summary>
    /// 4611686018427387903 × 4 = 18446744073709551612, the largest total that fits in a ulong for
    /// the 4-byte elements that dvg sizes.
    /// </summary>
    internal static ulong dut(std.ik* allocator)
    {
      return unchecked (4611686018427387903L );
    }

    /// <summary>
    /// Same 32-byte bound as dus.
    /// </summary>
    internal static ulong duu(std.ig* allocator)
    {
      return unchecked (576460752303423487L );
    }

    /// <summary>
    /// Cast chain only: s is viewed as std.io* and erh casts it again.
    /// </summary>
    internal static unsafe std.ih* eqz(std.ic* s)
    {
      return erh((std.io*) s);
    }

    /// <summary>
    /// cap receives the byte total that dvp computes for _Count 24-byte elements; dvp checks the
    /// count against its bound before it multiplies.
    /// </summary>
    internal static unsafe std.hy* duw(std.ih* s, ulong _Count)
    {
      return (std.hy*) cap(dvp(_Count));
    }

    /// <summary>
    /// Passes bxg the pointer and _Count × 24 bytes, the same total duw computes for that count.
    /// </summary>
    internal static unsafe void dux(std.ih* s, std.hy* _Ptr, ulong _Count)
    {
      bxg(_Ptr, _Count * 24UL);
    }

    internal static unsafe std.ii* era(std.ib* s)
    {
      return eri((std.ip*) s);
    }

    /// <summary>
    /// cap receives the byte total from dvp, 24 bytes per element.
    /// </summary>
    internal static unsafe std.em* duz(std.ii* s, ulong _Count)
    {
      return (std.em*) cap(dvp(_Count));
    }

    /// <summary>
    /// Passes bxg the pointer and 24 bytes per element, matching duz.
    /// </summary>
    internal static unsafe void dva(std.ii* s, std.em* _Ptr, ulong _Count)
    {
      bxg(_Ptr, _Count * 24UL);
    }

    internal static unsafe std.ij* erb(std.ia* s)
    {
      return erj((std.iq*) s);
    }

    /// <summary>
    /// cap receives the byte total from dvt, 32 bytes per element.
    /// </summary>
    internal static unsafe std.cn* dvc(std.ij* s, ulong _Count)
    {
      return (std.cn*) cap(dvt(_Count));
    }

    /// <summary>
    /// Passes bxg the pointer and 32 bytes per element, matching dvc.
    /// </summary>
    internal static unsafe void dvd(std.ij* s, std.cn* _Ptr, ulong _Count)
    {
      bxg(_Ptr, _Count * 32UL);
    }

    internal static unsafe std.ik* erc(std.hz* s)
    {
      return erk((std.ir*) s);
    }

    /// <summary>
    /// cap receives the total that cao computes for _Count.
    /// </summary>
    internal static unsafe GraphType* dvf(std.ik* s, ulong _Count)
    {
      return (GraphType*) cap(cao(_Count));
    }

    /// <summary>
    /// Passes bxg the pointer and 4 bytes per element.
    /// </summary>
    internal static unsafe void dvg(std.ik* s, GraphType* _Ptr, ulong _Count)
    {
      bxg(_Ptr, _Count * 4UL);
    }

    internal static unsafe std.ig* erd(std.hy* s)
    {
      return erl((std.il*) s);
    }

    /// <summary>
    /// cap receives the byte total from dvt, 32 bytes per element.
    /// </summary>
    internal static unsafe std.cm* dvi(std.ig* s, ulong _Count)
    {
      return (std.cm*) cap(dvt(_Count));
    }

    internal static unsafe std.cz* erm(std.ct* s)
    {
      return (std.cz*) s;
    }

    internal static unsafe std.cy* ern(std.cv* s)
    {
      return (std.cy*) s;
    }

    /// <summary>
    /// Gets char storage from cap, using the total that caq computes for _Count.
    /// </summary>
    internal static unsafe char* dvj(std.cz* s, ulong _Count)
    {
      return (char*) cap(caq(_Count));
    }

    internal static GraphType* dvl(GraphType* _Val)
    {
      return _Val;
    }

    internal static GraphType** dvm(GraphType** _Arg)
    {
      return _Arg;
    }

    internal static unsafe std.cm* dvo(std.cm* _Location)
    {
      return dkf((std.cm*) @new(32UL, _Location));
    }

    /// <summary>
    /// Calls cpx when _Count exceeds the 24-byte bound, before the multiply, so an accepted count
    /// gives a product that fits in a ulong. Example: 100 returns 2400.
    /// </summary>
    internal static ulong dvp(ulong _Count)
    {
      if (_Count > unchecked (768614336404564650L ))
        cpx();
      return _Count * 24UL;
    }

    internal static std.ff* dvq(std.ff* _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Exchange: stores *_New_val into *_Val and returns the pointer that was there before. With
    /// old A and new B, B is left stored and A is returned.
    /// </summary>
    internal static unsafe double* dvr(double** _Val, void** _New_val)
    {
      double* _Ptr = *_Val;
      *_Val = (double*) *_New_val;
      return _Ptr;
    }

    /// <summary>
    /// Reads the end, last and first pointers and hands them with s to doj. tag is not read, and
    /// _Val1 goes only to dvx, whose result is dropped.
    /// </summary>
    internal static unsafe std.ge* dvs(std.ge* s, std._One_then_variadic_args_t tag, std.ff* _Val1, double** _First, double** _Last, double** _End)
    {
      dvx(_Val1);
      double* first;
      double* last;
      double* end = *dvy(_End);
      last = *dvy(_Last);
      first = *dvy(_First);
      doj((std.er*) s, first, last, end);
      return s;
    }

    /// <summary>
    /// Same check as dvp for 32-byte elements; 100 returns 3200.
    /// </summary>
    internal static ulong dvt(ulong _Count)
    {
      if (_Count > unchecked (576460752303423487L ))
        cpx();
      return _Count * 32UL;
    }

    internal static std.ig* dvu(std.ig* _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Same exchange as dvr, for std.cm pointers.
    /// </summary>
    internal static unsafe std.cm* dvv(std.cm** _Val, void** _New_val)
    {
      std.cm* _Ptr = *_Val;
      *_Val = (std.cm*) *_New_val;
      return _Ptr;
    }

    /// <summary>
    /// Same steps as dvs for std.cm ranges, ending in doq.
    /// </summary>
    internal static unsafe std.il* dvw(std.il* s, std._One_then_variadic_args_t tag, std.ig* _Val1, std.cm** _First, std.cm** _Last, std.cm** _End)
    {
      dvz(_Val1);
      std.cm* first;
      std.cm* last;
      std.cm* end = *dwa(_End);
      last = *dwa(_Last);
      first = *dwa(_First);
      doq((std.it*) s, first, last, end);
      return s;
    }

    internal static unsafe std.ih* erh(std.io* s)
    {
      return (std.ih*) s;
    }

    internal static unsafe std.ii* eri(std.ip* s)
    {
      return (std.ii*) s;
    }

    internal static unsafe std.ij* erj(std.iq* s)
    {
      return (std.ij*) s;
    }

    internal static unsafe std.ik* erk(std.ir* s)
    {
      return (std.ik*) s;
    }

    internal static unsafe std.ig* erl(std.il* s)
    {
      return (std.ig*) s;
    }

    internal static std.ff* dvx(std.ff* _Arg)
    {
      return _Arg;
    }

    internal static double** dvy(double** _Arg)
    {
      return _Arg;
    }

    internal static std.ig* dvz(std.ig* _Arg)
    {
      return _Arg;
    }

    internal static unsafe std.cm** dwa(std.cm** _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Form without a range: only s goes to doj, and _Val1 passes through dvx unused.
    /// </summary>
    internal static unsafe std.ge* dwb(std.ge* s, std._One_then_variadic_args_t tag, std.ff* _Val1)
    {
      dvx(_Val1);
      doj((std.er*) s);
      return s;
    }

    /// <summary>
    /// Form without a range: only s goes to doq.
    /// </summary>
    internal static unsafe std.il* dwd(std.il* s, std._One_then_variadic_args_t tag, std.ig* _Val1)
    {
      dvz(_Val1);
      doq((std.it*) s);
      return s;
    }

    /// <summary>
    /// Returns s without reading _Al.
    /// </summary>
    internal static std.ff* dwf(std.ff* s, std.ff* _Al)
    {
      return s;
    }

    internal static std.ig* dwg(std.ig* s, std.ig* _Al)
    {
      return s;
    }

    internal static double** dwh(double** _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Reads the pointer held at _It.
    /// </summary>
    internal static unsafe double* dwi(double** _It)
    {
      return *_It;
    }

    internal static unsafe double* dwj(double** _Se)
    {
      return *_Se;
    }

    internal static unsafe std.cm** dwl(std.cm** _Arg)
    {
      return _Arg;
    }

    internal static unsafe std.cm* dwm(std.cm** _It)
    {
      return *_It;
    }

    internal static unsafe std.cm* dwn(std.cm** _Se)
    {
      return *_Se;
    }

    internal static unsafe std.cm** dwq(std.cm** _Arg)
    {
      return _Arg;
    }

    internal static double* dws(double* _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Builds a copy of *s at _Ptr through dww; the allocator is not used.
    /// </summary>
    internal static unsafe void dwt(std.ff* allocator, double* _Ptr, double* s)
    {
      dww(_Ptr, dws(s));
    }

    internal static unsafe std.cm* dwu(std.cm* _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Builds a copy of *s at _Ptr through dwx; the allocator is not used.
    /// </summary>
    internal static unsafe void dwv(std.ig* allocator, std.cm* _Ptr, std.cm* s)
    {
      dwx(_Ptr, dwu(s));
    }

    internal static unsafe double* dww(double* _Location, double* s)
    {
      double* _Ptr = (double*) @new(8UL, _Location);
      double* _Arg = dws(s);
      *((long*) _Ptr) = *((long*) _Arg);
      return _Ptr;
    }

    internal static unsafe std.cm* dwx(std.cm* _Location, std.cm* s)
    {
      return dkf((std.cm*) @new(32UL, _Location), dwu(s));
    }

    internal static std.cy* dwz(std.cy* s, std.cy* _Al)
    {
      return s;
    }

    internal static void dxa(std._Container_base0* s, std._Container_base0* other)
    {
    }

    /// <summary>
    /// Returns false. The U1 marshaling hands native callers a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool dxb()
    {
      return false;
    }

    internal static unsafe void dxc(std._Fake_proxy_ptr_impl* s)
    {
    }

    /// <summary>
    /// Returns s without touching the allocator or the container.
    /// </summary>
    internal static unsafe std._Fake_proxy_ptr_impl* dxd(std._Fake_proxy_ptr_impl* s, std._Fake_allocator* allocator, std._Container_base0* container)
    {
      return s;
    }

    /// <summary>
    /// Reinterprets cpWrapper and forwards it to dyh.
    /// </summary>
    internal static unsafe _fenlaVik.WSIImageBase dyg(void* cpWrapper)
    {
      return dyh((ja*) cpWrapper);
    }

    /// <summary>
    /// Reads the first 8 bytes at s as a handle value and converts it to a GCHandle. The conversion
    /// throws InvalidOperationException when that value is zero, and the cast of Target throws
    /// InvalidCastException for an object of another type. A null Target comes back as null. The
    /// catch rethrows the exception unchanged.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.WSIImageBase dyh(ja* s)
    {
      nint temp = new IntPtr(*(long*) s);
      try
      {
        var gch = (System.Runtime.InteropServices.GCHandle) temp;
        return (_fenlaVik.WSIImageBase) gch.Target;
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Reinterprets cpWrapper and forwards it to dyn.
    /// </summary>
    internal static unsafe _fenlaVik.WSILocalizerImage dym(void* cpWrapper)
    {
      return dyn((hd*) cpWrapper);
    }

    /// <summary>
    /// Same handle-to-object steps as dyh, with Target cast to WSILocalizerImage.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.WSILocalizerImage dyn(hd* s)
    {
      nint temp = new IntPtr(*(long*) s);
      try
      {
        var gch = (System.Runtime.InteropServices.GCHandle) temp;
        return (_fenlaVik.WSILocalizerImage) gch.Target;
      }
      catch
      {
        throw;
      }
    }

    internal static unsafe _fenlaVik.WSISingleImageBase dys(void* cpWrapper)
    {
      return dyt((jb*) cpWrapper);
    }

    /// <summary>
    /// Same handle-to-object steps as dyh, with Target cast to WSISingleImageBase.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.WSISingleImageBase dyt(jb* s)
    {
      nint temp = new IntPtr(*(long*) s);
      try
      {
        var gch = (System.Runtime.InteropServices.GCHandle) temp;
        return (_fenlaVik.WSISingleImageBase) gch.Target;
      }
      catch
      {
        throw;
      }
    }

    internal static unsafe _fenlaVik.IDirectorySource dzu(void* cpWrapper)
    {
      return ead((je*) cpWrapper);
    }

    internal static unsafe e.__l3.jc* dzz(e.__l3.jc* _Arg)
    {
      return _Arg;
    }

    internal static unsafe byte*** eaa(byte*** _Arg)
    {
      return _Arg;
    }

    internal static unsafe ulong** eab(ulong** _Arg)
    {
      return _Arg;
    }

    internal static unsafe f.__l3.jd* eac(f.__l3.jd* _Arg)
    {
      return _Arg;
    }

    /// <summary>
    /// Same handle-to-object steps as dyh, with Target cast to IDirectorySource.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe _fenlaVik.IDirectorySource ead(je* s)
    {
      nint temp = new IntPtr(*(long*) s);
      try
      {
        var gch = (System.Runtime.InteropServices.GCHandle) temp;
        return (_fenlaVik.IDirectorySource) gch.Target;
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Fills aDest with one managed value per native 4-byte element, taking the count from eax and
    /// each element through eaw. The codes 0 to 5 each map to one member. Any other code returns
    /// false at once; the array keeps its full length, and that slot and every later one stay at
    /// their default. A count of zero gives an empty array and true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eal(std.hp* crvecSrc, out _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors[] aDest)
    {
      _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors snomedmicroscopyIlluminatorAndSensorColors;
      int size = (int) eax(crvecSrc);
      aDest = new _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors[size];
      int index = 0;
      if (0 < size)
      {
        while (true)
        {
          // The switch reads the element's raw int, so it matches numbers, not the native enum's
          // names. Example: elements 0, 4, 9 fill index 0 and index 1, then return false with
          // aDest[2] left at its default.
          switch (*(int*) eaw(crvecSrc, (ulong) index))
          {
            case 0:
              snomedmicroscopyIlluminatorAndSensorColors = _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors.MicroscopyIlluminatorReference_IllominatorWhite_414298005;
              break;
            case 1:
              snomedmicroscopyIlluminatorAndSensorColors = _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors.MicroscopyIlluminatorReference_IlluminatorRed_414497003;
              break;
            case 2:
              snomedmicroscopyIlluminatorAndSensorColors = _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors.Red_371240000;
              break;
            case 3:
              snomedmicroscopyIlluminatorAndSensorColors = _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors.Red_371246006;
              break;
            case 4:
              snomedmicroscopyIlluminatorAndSensorColors = _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors.Green_405738005;
              break;
            case 5:
              snomedmicroscopyIlluminatorAndSensorColors = _fenlaVik.SNOMEDMicroscopyIlluminatorAndSensorColors.Blue_415770004;
              break;
            default:
              return false;
          }
          aDest[index] = snomedmicroscopyIlluminatorAndSensorColors;
          ++index;
          if (index < size)
            continue;
          break;
        }
      }
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eal(
      DicomInteropDefines.EWSITransferSyntaxes srcExplicitDimension,
      out _fenlaVik.VRs.WSITransferSyntaxes destExplicitDimension)
    {
      // Maps each native transfer syntax to the managed member of the same name, so the two enums
      // may number their members differently.
      switch (srcExplicitDimension)
      {
        case DicomInteropDefines.EWSITransferSyntaxes.ImplicitVRLittleEndian:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.ImplicitVRLittleEndian;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.ExplicitVRLittleEndian:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.ExplicitVRLittleEndian;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.ExplicitVRBigEndian:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.ExplicitVRBigEndian;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.JPEGBaseline:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.JPEGBaseline;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.JPEG:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.JPEG;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.JPEG2000Lossless:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.JPEG2000Lossless;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.JPEG2000:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.JPEG2000;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.RLE:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.RLE;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.MPEG2:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.MPEG2;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.MPEG2_4:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.MPEG2_4;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.MPEG4_AVC_H264_BD_compatibleHighProfileLevel4_1:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.MPEG4_AVC_H264_BD_compatibleHighProfileLevel4_1;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.MPEG4_AVC_H264_HighProfileLevel4_1:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.MPEG4_AVC_H264_HighProfileLevel4_1;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.THERAPY:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.THERAPY;
          break;
        case DicomInteropDefines.EWSITransferSyntaxes.HTJ2K:
          destExplicitDimension = _fenlaVik.VRs.WSITransferSyntaxes.HTJ2K;
          break;
        default:
          // default is numeric zero, which may equal a real member, so callers must test the
          // return value rather than the output.
          destExplicitDimension = default;
          return false;
      }

      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eal(DicomInteropDefines.EFocusMethods srcFocusMethod, out _fenlaVik.FocusMethods destFocusMethod)
    {
      // Only AUTO and MANUAL are accepted; any other value returns false with a default output.
      switch (srcFocusMethod)
      {
        case DicomInteropDefines.EFocusMethods.AUTO:
          destFocusMethod = _fenlaVik.FocusMethods.AUTO;
          break;
        case DicomInteropDefines.EFocusMethods.MANUAL:
          destFocusMethod = _fenlaVik.FocusMethods.MANUAL;
          break;
        default:
          destFocusMethod = default;
          return false;
      }

      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eal(DicomInteropDefines.EVRs srcVRs, out _fenlaVik.VRs.VRs destdestVRs)
    {
      // Maps each native value representation to the managed member of the same name. A value
      // outside these cases returns false with a default output, so a representation defined
      // natively but not listed here is rejected.
      switch (srcVRs)
      {
        case DicomInteropDefines.EVRs.AE:
          destdestVRs = _fenlaVik.VRs.VRs.AE;
          break;
        case DicomInteropDefines.EVRs.AS:
          destdestVRs = _fenlaVik.VRs.VRs.AS;
          break;
        case DicomInteropDefines.EVRs.AT:
          destdestVRs = _fenlaVik.VRs.VRs.AT;
          break;
        case DicomInteropDefines.EVRs.CS:
          destdestVRs = _fenlaVik.VRs.VRs.CS;
          break;
        case DicomInteropDefines.EVRs.DA:
          destdestVRs = _fenlaVik.VRs.VRs.DA;
          break;
        case DicomInteropDefines.EVRs.DS:
          destdestVRs = _fenlaVik.VRs.VRs.DS;
          break;
        case DicomInteropDefines.EVRs.DT:
          destdestVRs = _fenlaVik.VRs.VRs.DT;
          break;
        case DicomInteropDefines.EVRs.FD:
          destdestVRs = _fenlaVik.VRs.VRs.FD;
          break;
        case DicomInteropDefines.EVRs.FL:
          destdestVRs = _fenlaVik.VRs.VRs.FL;
          break;
        case DicomInteropDefines.EVRs.IS:
          destdestVRs = _fenlaVik.VRs.VRs.IS;
          break;
        case DicomInteropDefines.EVRs.LO:
          destdestVRs = _fenlaVik.VRs.VRs.LO;
          break;
        case DicomInteropDefines.EVRs.LT:
          destdestVRs = _fenlaVik.VRs.VRs.LT;
          break;
        case DicomInteropDefines.EVRs.PN:
          destdestVRs = _fenlaVik.VRs.VRs.PN;
          break;
        case DicomInteropDefines.EVRs.SH:
          destdestVRs = _fenlaVik.VRs.VRs.SH;
          break;
        case DicomInteropDefines.EVRs.SL:
          destdestVRs = _fenlaVik.VRs.VRs.SL;
          break;
        case DicomInteropDefines.EVRs.SS:
          destdestVRs = _fenlaVik.VRs.VRs.SS;
          break;
        case DicomInteropDefines.EVRs.ST:
          destdestVRs = _fenlaVik.VRs.VRs.ST;
          break;
        case DicomInteropDefines.EVRs.TM:
          destdestVRs = _fenlaVik.VRs.VRs.TM;
          break;
        case DicomInteropDefines.EVRs.UI:
          destdestVRs = _fenlaVik.VRs.VRs.UI;
          break;
        case DicomInteropDefines.EVRs.UL:
          destdestVRs = _fenlaVik.VRs.VRs.UL;
          break;
        case DicomInteropDefines.EVRs.UN:
          destdestVRs = _fenlaVik.VRs.VRs.UN;
          break;
        case DicomInteropDefines.EVRs.US:
          destdestVRs = _fenlaVik.VRs.VRs.US;
          break;
        case DicomInteropDefines.EVRs.UT:
          destdestVRs = _fenlaVik.VRs.VRs.UT;
          break;
        case DicomInteropDefines.EVRs.OB:
          destdestVRs = _fenlaVik.VRs.VRs.OB;
          break;
        case DicomInteropDefines.EVRs.OW:
          destdestVRs = _fenlaVik.VRs.VRs.OW;
          break;
        case DicomInteropDefines.EVRs.OV:
          destdestVRs = _fenlaVik.VRs.VRs.OV;
          break;
        case DicomInteropDefines.EVRs.OF:
          destdestVRs = _fenlaVik.VRs.VRs.OF;
          break;
        case DicomInteropDefines.EVRs.OD:
          destdestVRs = _fenlaVik.VRs.VRs.OD;
          break;
        case DicomInteropDefines.EVRs.OL:
          destdestVRs = _fenlaVik.VRs.VRs.OL;
          break;
        default:
          destdestVRs = default;
          return false;
      }

      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool eal(ImageBufferHandler.CSeStreamBuffer* crByteBuffer, out byte[] aDest)
    {
      // Copies the native buffer into a new managed array of exactly size bytes with Marshal.Copy.
      void* cdata = crf(crByteBuffer);
      int size = crg(crByteBuffer);
      // A null data pointer and a size of zero are handled alike: aDest becomes null and the
      // result is false.
      if (cdata != null && size != 0)
      {
        nint num = new IntPtr(cdata);
        byte[] numArray = new byte[size];
        aDest = numArray;
        Marshal.Copy(num, numArray, 0, size);
        return true;
      }

      aDest = (byte[]) null;
      return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool eal(
      ImageBufferHandler.CSeStreamBuffer* crByteBuffer,
      out _fenlaVik.ByteStream aDest)
    {
      byte[] numArray;
      void* cdata = crf(crByteBuffer);
      int size = crg(crByteBuffer);
      int byte2byte = 0;
      // Odd sizes are rounded up by one so the array length is always even. Only size bytes are
      // copied, so a padding byte stays zero: size 5 gives a 6-byte array whose last byte is 0,
      // and size 6 gives 6 copied bytes.
      if ((size & 1) != 0)
      {
        byte2byte = size + 1;
      }
      else
      {
        byte2byte = size;
      }

      // A null data pointer or a size of zero gives a null aDest and false, even though the padded
      // length has already been worked out.
      if (cdata != null && size != 0)
      {
        nint instance = new IntPtr(cdata);
        numArray = new byte[byte2byte];
        Marshal.Copy(instance, numArray, 0, size);
        aDest = new _fenlaVik.ByteStream(numArray);
        return true;
      }

      aDest = (_fenlaVik.ByteStream) null;
      return false;
    }

    /// <summary>
    /// ebd has an empty body, so the result depends only on the first 8 bytes of each iterator, the
    /// stored element pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ean(std.jf* s, std.jf* _Right)
    {
      ebd(s, _Right);
      return (*(long*) s == *(long*) _Right ? 1 : 0) > 0;
    }

    /// <summary>
    /// Moves the stored pointer forward by 8 bytes, one 8-byte slot, and returns the same iterator
    /// so calls can be chained.
    /// </summary>
    internal static unsafe std.jf* eao(std.jf* s)
    {
      *(long*) s = *(long*) s + 8L;
      return s;
    }

    /// <summary>
    /// Reads the element pointer stored in the iterator.
    /// </summary>
    internal static unsafe ATL.cp* eap(std.jf* s)
    {
      return *(ATL.cp**) s;
    }

    /// <summary>
    /// Builds t at the first element: reads the pointer stored at the start of s and passes it to
    /// ebf with s, viewed as a container base.
    /// </summary>
    internal static unsafe std.jf* eas(std.dz* s, std.jf* t)
    {
      ATL.cp* first = *(ATL.cp**) s;
      std.jg* baseOfConstiterator = eba((std.jg*) s);
      ebf(t, first, (std._Container_base0*) baseOfConstiterator);
      return t;
    }

    /// <summary>
    /// Hands _Val to ebc through ebb, which returns it unchanged.
    /// </summary>
    internal static unsafe void eat(std.dz* s, ATL.cp* _Val)
    {
      ebc(s, ebb(_Val));
    }

    /// <summary>
    /// Element address is the base pointer stored in the first 8 bytes of s plus _Pos × 4; position
    /// 3 lies 12 bytes past the base. Nothing here checks _Pos, so callers must keep it below the
    /// element count.
    /// </summary>
    internal static unsafe DicomInteropDefines.EExplicitDimensions* eau(std.co* s, ulong _Pos)
    {
      return (DicomInteropDefines.EExplicitDimensions*) ((long) (_Pos * 4UL) + *(long*) s);
    }

    /// <summary>
    /// Same 4-byte indexing as eau; eal uses it to read each color code.
    /// </summary>
    internal static unsafe DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors* eaw(std.hp* s, ulong _Pos)
    {
      return (DicomInteropDefines.ESNOMEDMicroscopyIlluminatorAndSensorColors*) ((long) (_Pos * 4UL) + *(long*) s);
    }

    /// <summary>
    /// Same 4-byte indexing as eau.
    /// </summary>
    internal static unsafe DicomInteropDefines.EMicroscopyIlluminationMethods* eay(std.ho* s, ulong _Pos)
    {
      return (DicomInteropDefines.EMicroscopyIlluminationMethods*) ((long) (_Pos * 4UL) + *(long*) s);
    }

    internal static std.jg* eba(std.jg* _Val)
    {
      return _Val;
    }

    internal static ATL.cp* ebb(ATL.cp* _Arg)
    {
      return _Arg;
    }

    internal static unsafe void ebd(std.jf* s, std.jf* _Right)
    {
    }

    /// <summary>
    /// Distance in 8-byte elements: the difference of the stored pointers is shifted right by 3.
    /// Stored values 160 and 112 give 48 bytes, so 6.
    /// </summary>
    internal static unsafe long ebe(std.jf* s, std.jf* _Right)
    {
      ebd(s, _Right);
      return unchecked (*(long*) s - *(long*) _Right) >> 3;
    }

    /// <summary>
    /// Stores _Parg as the iterator's pointer, then lets cqc attach the iterator to _Pvector.
    /// </summary>
    internal static unsafe std.jf* ebf(std.jf* s, ATL.cp* _Parg, std._Container_base0* _Pvector)
    {
      *(long*) s = (long) _Parg;
      cqc((std._Iterator_base0*) s, (void*) _Pvector);
      return s;
    }

    internal static ATL.cp* ebg(ATL.cp* _Arg)
    {
      return _Arg;
    }

    internal static ATL.cp* ebj(ATL.cp* _Ptr)
    {
      return _Ptr;
    }

    /// <summary>
    /// Builds a copy of *s at _Ptr through eby; the allocator is not used.
    /// </summary>
    internal static unsafe void ebk(std.jh* allocator, ATL.cp* _Ptr, ATL.cp* s)
    {
      eby(_Ptr, ebg(s));
    }

    /// <summary>
    /// Reads the count as a long, reinterprets it as ulong and allocates through ecj.
    /// </summary>
    internal static unsafe ATL.cp* ebl(std.jh* _Al, ulong* _Count)
    {
      return ecj(_Al, unchecked ((ulong) *(long*) _Count ));
    }

    internal static unsafe ATL.cp* ebm(ATL.cp** _It)
    {
      return *_It;
    }

    internal static unsafe ATL.cp* ebn(ATL.cp** _Se)
    {
      return *_Se;
    }

    internal static unsafe ATL.cp* ebp(ATL.cp** _It)
    {
      return *_It;
    }

    internal static unsafe std.jh* ebs(std.dz* s)
    {
      return ecg((std.jj*) s);
    }

    internal static unsafe void ebt(std.dz* s, ATL.cp* first, ATL.cp* last)
    {
    }

    /// <summary>
    /// Same growth rule as dsh, with the size from eci and the capacity from ebx.
    /// </summary>
    internal static unsafe ulong ebw(std.dz* s, ulong _Newsize)
    {
      ulong _Size = eci(s);
      ulong _Oldcapacity = ebx(s);
      ulong _Exp = _Size >> 1;
      if (_Size > _Oldcapacity - _Exp)
      {
        return _Oldcapacity;
      }
      else
      {
        ulong _Ex = _Exp + _Size;
        if (_Ex < _Newsize)
          return _Newsize;
        else
          return _Ex;
      }
    }

    internal static unsafe ATL.cp* eby(ATL.cp* _Location, ATL.cp* s)
    {
      return bkc((ATL.cp*) @new(8UL, _Location), ebg(s));
    }

    internal static unsafe ATL.cp** ebz(ATL.cp** _Arg)
    {
      return _Arg;
    }

    internal static unsafe std.jh* ecg(std.jj* s)
    {
      return (std.jh*) s;
    }

    /// <summary>
    /// 2305843009213693951 × 8 = 18446744073709551608, the largest total that fits in a ulong for
    /// 8-byte elements.
    /// </summary>
    internal static ulong ech(std.jh* allocator)
    {
      return unchecked (2305843009213693951L );
    }

    internal static unsafe std.jh* erq(std.dz* s)
    {
      return err((std.jj*) s);
    }

    /// <summary>
    /// cap receives the total that cot computes for _Count.
    /// </summary>
    internal static unsafe ATL.cp* ecj(std.jh* s, ulong _Count)
    {
      return (ATL.cp*) cap(cot(_Count));
    }

    /// <summary>
    /// Passes bxg the pointer and 8 bytes per element.
    /// </summary>
    internal static unsafe void eck(std.jh* s, ATL.cp* _Ptr, ulong _Count)
    {
      bxg(_Ptr, _Count * 8UL);
    }

    /// <summary>
    /// Builds the element at _Ptr through ecn, using the value csk returns for s.
    /// </summary>
    internal static unsafe void ecl(std.jh* allocator, ATL.cp* _Ptr, ATL.cp* s)
    {
      ecn(_Ptr, csk(s));
    }

    internal static unsafe void ecm(std.jh* allocator, ATL.cp* _Ptr)
    {
      eco(_Ptr);
    }

    internal static unsafe std.jh* err(std.jj* s)
    {
      return (std.jh*) s;
    }

    internal static unsafe ATL.cp* ecn(ATL.cp* _Location, ATL.cp* s)
    {
      return bkc((ATL.cp*) @new(8UL, _Location), csk(s));
    }

    /// <summary>
    /// Runs the element teardown without delete: flags 0 leaves bit 0 clear, so ecp skips delete.
    /// </summary>
    internal static unsafe void eco(ATL.cp* _Location)
    {
      ecp(_Location, 0U);
    }

    /// <summary>
    /// Runs bkb on s. delete with 8 bytes follows only when bit 0 of flags is set, and s is
    /// returned either way.
    /// </summary>
    internal static unsafe void* ecp(ATL.cp* s, uint flags)
    {
      bkb(s);
      if (((int) flags & 1) != 0)
        delete(s, 8UL);
      return s;
    }

    /// <summary>
    /// Converts the stored bbf value into a GCHandle and returns it boxed as ValueType, so callers
    /// must unbox it to GCHandle. When bbf is null it returns null instead of a handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType ecr()
    {
      System.ValueType valueType;
      if (bbf != null)
      {
        nint temp = new IntPtr(bbf);
        valueType = (System.ValueType) System.Runtime.InteropServices.GCHandle.FromIntPtr(temp);
      }
      else
        valueType = (ValueType) null;
      return valueType;
    }
}
