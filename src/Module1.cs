/*
 * Runs a command-line program and connects it to a native exchange library. main sets up logging
 * and a session, then parses and runs a command, and maps the outcome to exit code 0 or 1. Layers
 * from the controller's import table become native layers, each carrying a name, a colour and
 * point, line and area draw properties, and are collected into a native draw dictionary that keeps
 * at most one default-level layer. Managed strings reach the native side as pinned UTF-16 buffers
 * wrapped in stack-held native string objects, which callers release once the native call that
 * reads them returns. The rest of the class handles module start-up and shutdown: a
 * reference-counted lock, a GC handle holding the current failure message, exit-callback tables
 * stored as encoded pointers, and app-domain unload handling that counts loaded domains and runs
 * final teardown only for the last one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using geometry;
using geometry.ieimport;
using symb;
using layer;
using tps.ie;
using tps_text;

internal partial class Module1
{
	/// <summary>
	/// Writes Value under Key in Section of the INI file at FilePath. The W entry point together
	/// with CharSet.Auto marshals all four strings as UTF-16. A false result means the write
	/// failed, and because SetLastError is set, Marshal.GetLastWin32Error then returns the reason.
	/// In the Win32 API, a null Key removes the whole section and a null Value removes the key.
	/// </summary>
	[DllImport("kernel32", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public unsafe static extern bool WritePrivateProfileStringW(string Section, string Key, string Value, string FilePath);

	/// <summary>
	/// Reads Key from Section of the INI file into RetVal and falls back to Default when the key is
	/// absent. Size is the buffer length in characters and must not exceed RetVal's capacity. The
	/// result is the number of characters copied, without the terminating null. Example: a stored
	/// value "abc" read with Size 256 returns 3 and leaves "abc" in RetVal, while a value longer
	/// than Size minus 1 characters comes back truncated.
	/// </summary>
	[DllImport("kernel32", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public unsafe static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath);

	/// <summary>
	/// End of the per-app-domain exit-callback table. _initatexit_app_domain gives it the same
	/// encoded value as the begin pointer, so a fresh table has begin equal to end and holds no
	/// entries.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Capacity of the app-domain exit table in entries. _initatexit_app_domain sets it to 32,
	/// which matches its 256-byte block at 8 bytes per function pointer in a 64-bit process.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit-callback table. It stores the value returned by EncodePointer,
	/// not a raw address, so it must go through DecodePointer before anything dereferences it.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Guard used by domainUnload. Interlocked.Exchange changes it from 0 to 1, so only the first
	/// unload notification after initialization runs teardown. resetUninitialized puts it back to
	/// 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;

	/// <summary>
	/// Progress of native initialization. resetInitializedNative returns it to NotStarted without
	/// undoing any native set-up.
	/// </summary>
	[FixedAddressValueType]
	internal static c.Progress initializedNative;

	/// <summary>
	/// Progress of per-app-domain initialization. resetInitializedPerAppDomain returns it to
	/// NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static c.Progress initializedPerAppDomain;

	/// <summary>
	/// domainUnload tears down only while this is nonzero, so an unload notification that arrives
	/// while it is 0 does nothing. resetInitialized clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	/// <summary>
	/// Cleared by resetIsDefaultDomain. No other code in this class reads or writes it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	/// <summary>
	/// Progress of vtable initialization. resetInitializedVtables returns it to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static c.Progress initializedVtables;

	/// <summary>
	/// Progress of per-process initialization. resetInitializedPerProcess returns it to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static c.Progress initializedPerProcess;

	/// <summary>
	/// The module lock's GCHandle, stored as a raw pointer value. getLockHandle rebuilds a GCHandle
	/// from it, and null means no handle is recorded. setLockObject clears it before handing a new
	/// object to vc.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockHandle;

	/// <summary>
	/// Number of outstanding lock references. addLockReference restarts it at 0 whenever no lock
	/// object exists, and removeLockReference calls ve when it falls back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockCount;

	/// <summary>
	/// Reverses EncodePointer for a value encoded in this process. The exit-table pointers set by
	/// _initatexit_m and _initatexit_app_domain are stored encoded, so they must pass through here
	/// before they are used as addresses.
	/// </summary>
	[DllImport("KERNEL32.dll")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Returns an encoded form of the pointer that only DecodePointer in the same process turns
	/// back into the address. The reliability contract allows the call inside constrained regions
	/// without corrupting state.
	/// </summary>
	[DllImport("KERNEL32.dll")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Marked Unmanaged with no DllImport, so the body is native code inside this same module and
	/// is called directly, with no parameter marshalling.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Embeded* constructEmbeded(Embeded* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __std_type_info_compare(__std_type_info_data* p0, __std_type_info_data* p1);

	/// <summary>
	/// These IEImportNET imports pass native pointers through unchanged. Every bool parameter and
	/// bool return is declared U1, a single byte, to match a one-byte native bool rather than the
	/// four-byte default that marshalling would otherwise use.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexBreakline* vt(DexBreakline* p0, DexBreakline.EDexBreaklineType p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	/// <summary>
	/// buildDrawDictionary keeps none of the returned layer pointer; it only checks whether the
	/// result is null before adding a default-level layer.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* vu(DexDrawDictionary* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void vv(DexObject* p0, DexLayer* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	/// <summary>
	/// vw, vx and vy each read a double from the same kind of DexPosition3D pointer. The pointer is
	/// passed as is, so it must point to a live native position for the whole call.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double vw(DexPosition3D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double vx(DexPosition3D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double vy(DexPosition3D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void vz(v* p0, long p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wa(v* p0, long p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wb(v* p0);

	/// <summary>
	/// One of two wc overloads; this one takes a second bool. layerOf calls the three-argument
	/// overload declared further down, and C# chooses between them by argument count.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* wc(DexDrawDictionary* p0, v* p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U1)] bool p3);

	/// <summary>
	/// With a U1 return, the runtime reads one byte, and any nonzero byte becomes true.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool wd(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool we(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool wf(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool wg(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool wh(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double wi(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexTextLabel.TInsertionPoint* wj(DexTextLabel* p0, DexTextLabel.TInsertionPoint* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double wk(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexStation* wl(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* wm(DexTextLabel* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* wn(DexTextLabel* p0);

	/// <summary>
	/// wo, wp, wq, wr and ws share the exact shape DexTextLabel* plus a one-byte bool. The
	/// signatures do not tell them apart, so calling the wrong name still compiles but reaches a
	/// different export.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wo(DexTextLabel* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wp(DexTextLabel* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wq(DexTextLabel* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wr(DexTextLabel* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ws(DexTextLabel* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wt(DexTextLabel* p0, double p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wu(DexTextLabel* p0, DexTextLabel.TInsertionPoint* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wv(DexTextLabel* p0, double p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ww(DexTextLabel* p0, DexStation* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wx(DexTextLabel* p0, v* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void wy(DexTextLabel* p0, v* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexTextLabel* wz(DexTextLabel* p0);

	/// <summary>
	/// Many imports come in pairs shaped (void*, ulong) and (ulong) returning void*. toNativeLayer
	/// shows how aei, one of these, is used: it is called with sizeof(DexLayer), and its result is
	/// handed to aeg.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xa(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* xb(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xc(DexArc* p0, DexArc.EADataType p1, double p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xd(DexArc* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xe(DexArc* p0, DexStation* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexArc* xf(DexArc* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xg(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* xh(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexPolyLine* xi(DexPolyLine* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xj(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* xk(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xl(DexPolyLine* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xm(DexArea* p0, DexDrawAreaProperties* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexArea* xn(DexArea* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xo(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* xp(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexStation* xq(DexPolyLine* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int xr(DexPolyLine* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xs(DexSurface* p0, boost.q* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xt(DexPolyLine* p0, DexStation* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xu(DexSurface* p0, DexDrawLineProperties* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xv(DexSurface* p0, DexDrawAreaProperties* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xw(DexSurface* p0, DexLayer* p1);

	/// <summary>
	/// layerOf calls this overload with p2 set to true and a native string built from the level
	/// name. It releases that string only after this call returns, so the string stays valid for
	/// the whole call.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* wc(DexDrawDictionary* p0, v* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	/// <summary>
	/// Takes three int pointers, so the caller must supply the addresses of three int variables,
	/// for example stack locals or fields pinned by a fixed block.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexTriangle* xx(DexTriangle* p0, int* p1, int* p2, int* p3);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xy(DexSurface* p0, DexTriangle* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int xz(DexSurface* p0, DexPosition3D* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ya(DexSurface* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yb(DexSurface* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSurface* yc(DexSurface* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yd(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* ye(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int yf(DexTriangle* p0, DexTriangle.EPositionNumber p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool yg(DexTriangle* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexTriangle* yh(DexSurface* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int yi(DexSurface* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexPosition3D* yj(DexSurface* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int yk(DexSurface* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yl(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ym(DexVerticalAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int yn(DexVerticalAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int yo(DexVerticalAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yp(DexVerticalAlignment* p0, DexLongSection* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yq(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* yr(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int ys(DexHorizontalAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool yt(DexHorizontalAlignment* p0, IDexAlignmentObjInterface* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexHorizontalAlignment* yu(DexHorizontalAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yv(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* yw(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yx(DexSpiral* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yy(DexSpiral* p0, DexSpiral.ESpiralDataType p1, double p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void yz(DexSpiral* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void za(DexSpiral* p0, DexSpiral.ESpiralPositionType p1, double p2, double p3, v* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zb(DexSpiral* p0, DexSpiral.ESpiralType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSpiral* zc(DexSpiral* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zd(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* ze(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool zf(DexSpiral* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double zg(DexSpiral* p0, DexSpiral.ESpiralDataType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSpiral.ESpiralType zh(DexSpiral* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zi(DexCurve* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zj(DexCurve* p0, DexCurve.ECurveDataType p1, double p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zk(DexCurve* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zl(DexCurve* p0, DexCurve.ECurvePositionType p1, double p2, double p3, v* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexCurve* zm(DexCurve* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zn(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* zo(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool zp(DexCurve* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexPosition2D* zq(DexCurve* p0, DexCurve.ECurvePositionType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double zr(DexCurve* p0, DexCurve.ECurveDataType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zs(DexLongSection* p0, DexLongSection.ELSDataType p1, double p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLongSection* zt(DexLongSection* p0, DexLongSection.ELSType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zu(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* zv(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zw(DexLine2D* p0, DexLine2D.ELineDataType p1, double p2);

	/// <summary>
	/// toNativeString calls this with caller-owned storage and a pointer into a pinned managed
	/// string. The pin ends as soon as toNativeString returns, so the char pointer is valid only
	/// while this call runs.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* zx(v* p0, char* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void zy(DexLine2D* p0, DexLine2D.ELinePositionType p1, double p2, double p3, v* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLine2D* zz(DexLine2D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aaa(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* aab(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexPosition2D* aac(DexLine2D* p0, DexLine2D.ELinePositionType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexPosition2D* aad(DexPosition2D* p0, DexPosition2D* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* aae(DexStation* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aaf(DexDesignPoint* p0, DexStation* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDesignPoint* aag(DexDesignPoint* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aah(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* aai(ulong p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexStation* aaj(DexDesignPoint* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double aak(DexPosition2D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double aal(DexPosition2D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern double aam(double p0, EDistUnits p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aan(DexPosition3D* p0, double p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aao(DexPosition3D* p0, double p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aap(DexPosition3D* p0, double p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aaq(DexPosition3D* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexPosition3D* aar(DexPosition3D* p0);

	/// <summary>
	/// One of two aas overloads: this one takes a second DexStation, and the other takes a uint and
	/// an EDexCSType. The argument types decide which import is bound.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexStation* aas(DexStation* p0, DexStation* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aat(DexStation* p0, double p1, double p2, double p3);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aau(DexStation* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexStation* aas(DexStation* p0, uint p1, EDexCSType p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aav(DexDrawLineProperties* p0, byte p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aaw(DexDrawPointProperties* p0, DexDrawPointProperties.EMarkStyleType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aax(DexDrawPointProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawPointProperties* aay(DexDrawPointProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aaz(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* aba(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EStyleDefinitionObject abb(IDexDrawProperties.EDexDrawType p0, DexObject* p1, DexDrawPointProperties.EMarkStyleType* p2, DexLayer* p3, DexBlockInsert* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool abc(DexDrawPointProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool abd(DexDrawPointProperties* p0, DexDrawPointProperties.EMarkStyleType* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abe(DexDrawAreaProperties* p0, short p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abf(DexDrawAreaProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abg(DexDrawAreaProperties* p0, DexDrawAreaProperties.EFillStyleType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abh(DexDrawAreaProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawAreaProperties* abi(DexDrawAreaProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abj(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* abk(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abl(DexDrawLineProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abm(DexDrawLineProperties* p0, DexDrawLineProperties.EDashStyleType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abn(DexDrawLineProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawLineProperties* abo(DexDrawLineProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abp(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* abq(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EStyleDefinitionObject abr(IDexDrawProperties.EDexDrawType p0, DexObject* p1, short* p2, DexLayer* p3, DexBlockInsert* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EStyleDefinitionObject abs(IDexDrawProperties.EDexDrawType p0, DexObject* p1, DexDrawAreaProperties.EFillStyleType* p2, DexLayer* p3, DexBlockInsert* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EStyleDefinitionObject abt(IDexDrawProperties.EDexDrawType p0, DexObject* p1, byte* p2, DexLayer* p3, DexBlockInsert* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EStyleDefinitionObject abu(IDexDrawProperties.EDexDrawType p0, DexObject* p1, DexDrawLineProperties.EDashStyleType* p2, DexLayer* p3, DexBlockInsert* p4);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* abv(DexObject* p0, DexData* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool abw(DexDrawLineProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool abx(DexDrawLineProperties* p0, byte* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aby(DexDrawLineProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool abz(DexDrawLineProperties* p0, DexDrawLineProperties.EDashStyleType* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aca(DexDrawAreaProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool acb(DexDrawAreaProperties* p0, short* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool acc(DexDrawAreaProperties* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool acd(DexDrawAreaProperties* p0, DexDrawAreaProperties.EFillStyleType* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* ace(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EStyleDefinitionObject acf(IDexDrawProperties.EDexDrawType p0, DexObject* p1, uint* p2, DexLayer* p3, DexBlockInsert* p4);

	/// <summary>
	/// toNativeLayer passes this result straight to aeu, with the layer's name as the second
	/// argument.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* acg(DexLayer* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ach(sbyte* p0);

	/// <summary>
	/// allocate sends requests of 1 to 4095 bytes here; requests of 4096 bytes or more go to sa
	/// instead.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void releaseSized(void* p0, ulong p1);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0, ulong p1);

	/// <summary>
	/// toNativeLayer and layerOf each call this on their stack v once the native call that reads
	/// the string has returned.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acj(v* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* zx(v* p0);

	/// <summary>
	/// isEmptyText treats a result of 0 as empty text and any other value as non-empty.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int ack(v* p0);

	/// <summary>
	/// buildDrawDictionary passes the result straight to alo to obtain the draw dictionary it
	/// fills.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexData* acl(DexParsersLoader* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acm(DexParsersLoader* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexParsersLoader* acn(DexParsersLoader* p0);

	/// <summary>
	/// aco and adx have identical signatures, so the compiler cannot catch one being called in
	/// place of the other.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EDexResult aco(DexParsersLoader* p0, v* p1, DexFormat* p2, DexData* p3);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acp(DexParsersLoader* p0, DexSettings* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acq(DexSettings* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSettings* acr(DexSettings* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexFormatsData* acs();

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexFormat* act(DexFormatsData* p0, format_id.FORMAT_ID p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDataset* acu(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawAreaProperties* acv(DexLayer* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawLineProperties* acw(DexLayer* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawPointProperties* acx(DexLayer* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool acy(DexLayer* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* acz(DexDrawDictionary* p0, int p1);

	/// <summary>
	/// buildDrawDictionary calls this right after aed and subtracts 1. Example: a result of 5 makes
	/// aec receive 4.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int ada(DexDrawDictionary* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawDictionary* adb(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool adc(DexPolyLine* p0);

	/// <summary>
	/// Both string parameters are narrow sbyte pointers, so a managed string cannot be passed
	/// directly; it must first be converted into a null-terminated byte buffer that stays alive for
	/// the call.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void tps_err_log(sbyte* p0, int p1, sbyte* p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexObject* ade(DexDataset* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int adf(DexDataset* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexCodeDescription* adg(DexCodeValues* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexCodeValues* adh(DexCodesDataInterface* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSurface* adi(DexDataset* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int adj(DexDataset* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLongSection.ELSType adk(DexLongSection* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double adl(DexLongSection* p0, DexLongSection.ELSDataType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLongSection* adm(DexVerticalAlignment* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSpiral* adn(DexIntersectionPoint* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexCurve* ado(DexIntersectionPoint* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexSpiral* adp(DexIntersectionPoint* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLine2D* adq(DexIntersectionPoint* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern IDexAlignmentObjInterface* adr(DexHorizontalAlignment* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ads(DexAlignmentGeometry* p0, double* p1, double p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern IDexAlignmentPart* adt(DexAlignment* p0, EDexAlignmentPartType p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexAlignment* adu(DexDataset* p0, int p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int adv(DexDataset* p0, IDexStateInterface.ECurrentState p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern IDexAlignmentPart* adw(DexAlignmentPartsDictionary* p0, EDexAlignmentPartType p1, v* p2);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EDexResult adx(DexParsersLoader* p0, v* p1, DexFormat* p2, DexData* p3);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ady(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void adz(DexData* p0, DexJobInfo* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aea(DexData* p0, DexSettings* p1);

	/// <summary>
	/// aeb has three overloads that differ in the type of the second pointer: surface, object or
	/// alignment. Only the DexObject form returns a bool, which is read as one byte.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aeb(DexDataset* p0, DexSurface* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aeb(DexDataset* p0, DexObject* p1);

	/// <summary>
	/// buildDrawDictionary gives it ada(result) - 1, evaluated after aed has added the
	/// default-level layer.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aec(DexDrawDictionary* p0, int p1);

	/// <summary>
	/// buildDrawDictionary passes every non-default layer and at most one default-level layer here,
	/// in the import table's enumeration order.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aed(DexDrawDictionary* p0, DexLayer* p1);

	/// <summary>
	/// toNativeLayer calls this once for each draw type it sets up. The draw type is Point, Line or
	/// Area, and the symbology is converted to a native properties pointer through op_Implicit.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aee(DexLayer* p0, IDexDrawProperties.EDexDrawType p1, IDexDrawProperties* p2);

	/// <summary>
	/// toNativeLayer passes the ColorRefValue of the polyline symbology's colour. It skips the call
	/// when that symbology or its colour is null.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aef(DexLayer* p0, uint p1);

	/// <summary>
	/// toNativeLayer calls this on the block aei returns for sizeof(DexLayer) bytes and keeps the
	/// returned pointer as the layer.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* aeg(DexLayer* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aeh(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* aei(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexLayer* aej(DexAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aek(DexAlignment* p0, DexLayer* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDrawDictionary* alo(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aeb(DexDataset* p0, DexAlignment* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ael(DexAlignment* p0, IDexAlignmentPart* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexAlignmentPartsDictionary* aem(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aen(DexAlignmentPartsDictionary* p0, IDexAlignmentPart* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexDataset* aln(DexData* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexAlignment* aeo(DexDataset* p0, v* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexAlignment* aep(DexAlignment* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aeq(void* p0, ulong p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* aer(ulong p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aes(DexJobInfo* p0, EAngleUnits p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aet(DexJobInfo* p0, EDistUnits p1);

	/// <summary>
	/// toNativeLayer passes the layer's name v as p1 and releases that v with acj as soon as this
	/// returns.
	/// </summary>
	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern v* aeu(v* p0, v* p1);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aev(DexJobInfo* p0);

	[DllImport("IEImportNET.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DexJobInfo* aew(DexJobInfo* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int initializeCriticalSectionEx(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ATL.CAtlComModule* constructAtlComModule(ATL.CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void terminateAtlComModule(ATL.CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void destroyAtlComModule(ATL.CAtlComModule* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void free(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* allocateBlock(ulong p0);

	/// <summary>
	/// freeCharBuffer reads the first 8 bytes of its argument as an address and passes that address
	/// here.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void release(void* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void** __current_exception_context();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void** __current_exception();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	/// <summary>
	/// uninitializeDefaultDomain calls this only while pq is set and clears pq afterwards, so a
	/// second call of that method does not repeat it.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern _crt_argv_mode _get_startup_argv_mode();

	/// <summary>
	/// prepareRuntime sets this from _get_startup_file_mode.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _set_fmode(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _get_startup_file_mode();

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char** _get_initial_wide_environment();

	[DllImport("MSVCR120_CLR0400.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HINSTANCE__* GetModuleHandleW(char* p0);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _configure_wide_argv(_crt_argv_mode p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _get_startup_thread_locale_mode();

	/// <summary>
	/// prepareRuntime sets this from _get_startup_thread_locale_mode, after the file and commit
	/// modes.
	/// </summary>
	[DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _configthreadlocale(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _get_startup_new_mode();

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _set_app_type(_crt_app_type p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _get_startup_commit_mode();

	/// <summary>
	/// Returns the address of the runtime's commit-mode variable; prepareRuntime writes the startup
	/// commit mode through this address.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int* __p__commode();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _seh_filter_exe(uint p0, _EXCEPTION_POINTERS* p1);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _set_new_mode(int p0);

	// Counter behind createName's suffixes.
	internal static int nameCounter;

	internal static string createName(string defName)
	{
		// The counter is incremented before formatting, so each call returns a new suffix.
		// Example: with nameCounter at 0, createName("L") returns "L1".
		nameCounter++;
		// The counter is shared by every prefix, not kept per defName. Example: from 0,
		// createName("L") and then createName("P") return "L1" and "P2". Calls from different
		// threads can race on the increment.
		return string.Format("{0}{1}", defName, nameCounter);
	}

	/// <summary>
	/// Returns false for exactly two values and true for every other double.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool isDefinedValue(double val)
	{
		// Doubles near double.MaxValue lie vastly more than 1e-12 apart, so this band admits
		// double.MaxValue alone. Infinity gives an infinite difference and NaN fails both
		// comparisons, so neither counts as near the maximum.
		bool nearMax = -1e-12 < val - double.MaxValue && val - double.MaxValue < 1e-12;
		// Example: 0.0 and -5.0 return true, and double.MaxValue returns false.
		// 2.2250738585072014E-308 returns false through the exact comparison, while a nearby small
		// value such as 1e-300 returns true.
		return !nearMax && val != 2.2250738585072014E-308;
	}

	/// <summary>
	/// Matching ignores case through ToUpper, so "clothoid" and "Clothoid" both give Clothoid. Any
	/// other text, including an empty string, is logged and gives Invalid. A null s throws
	/// NullReferenceException at ToUpper before anything is logged.
	/// </summary>
	internal static SpiralType parseSpiralType(string s)
	{
		SpiralType result;
		if (s.ToUpper() == "CLOTHOID")
		{
			result = SpiralType.Clothoid;
		}
		else
		{
			// The text is logged inside parentheses, so empty or whitespace input is still visible
			// in the log. Callers must check for Invalid themselves, because nothing is thrown.
			icm.Log.Error($"Unknown type of spiral({s}).");
			result = SpiralType.Invalid;
		}
		return result;
	}

	/// <summary>
	/// Reverses parseSpiralType for Clothoid only: it returns lower-case "clothoid", which
	/// parseSpiralType accepts again. Every other value, Invalid included, is logged and yields
	/// "unknown". parseSpiralType would turn "unknown" into Invalid and log a second error.
	/// </summary>
	internal static string spiralTypeName(SpiralType type)
	{
		string result;
		if (type == SpiralType.Clothoid)
		{
			result = "clothoid";
		}
		else
		{
			// The cast logs the enum's raw number rather than a member name.
			icm.Log.Error($"Unknown type of SpiralType({(sbyte)type}).");
			result = "unknown";
		}
		return result;
	}

	/// <summary>
	/// Reinterprets the Embeded pointer as a DexVerticalAlignment and hands it to ym. No type check
	/// is made, so the caller must pass memory that really holds a vertical alignment.
	/// </summary>
	internal unsafe static void destroyVerticalAlignment(Embeded* a)
	{
		ym((DexVerticalAlignment*)a);
	}

	/// <summary>
	/// Reads the char pointer stored at _from_object. A null stored pointer gives a null string;
	/// otherwise the UTF-16 text up to the first null character is copied into a new managed
	/// string. _from_object itself is dereferenced first, so it must not be null.
	/// </summary>
	internal unsafe static string toManagedString(char** _from_object)
	{
		char* ptr = *_from_object;
		string result;
		if (ptr == null)
		{
			result = null;
		}
		else
		{
			result = new string(ptr);
		}
		return result;
	}

	/// <summary>
	/// Returns t unchanged; nothing is allocated or copied.
	/// </summary>
	internal unsafe static DexBreakline.EDexBreaklineType* breaklineTypePointer(DexBreakline.EDexBreaklineType* t)
	{
		return t;
	}

	/// <summary>
	/// Overwrites both slots of *ppx without releasing what they held before, so ppx must point to
	/// fresh or already released storage.
	/// </summary>
	internal unsafe static void constructSharedPointer(boost.q* ppx, DexBreakline* p)
	{
		// A shared pointer to the caller's breakline with no control block: xs moves the breakline
		// in through the pointer and does not release it.
		*(DexBreakline**)ppx = p;
		((void**)ppx)[1] = null;
	}

	/// <summary>
	/// The empty body leaves the breakline untouched.
	/// </summary>
	internal unsafe static void initBreakline(DexBreakline* breakline)
	{
	}

	/// <summary>
	/// Always returns null, whatever pointer is passed.
	/// </summary>
	internal unsafe static boost.detail.ab* nullPointer(boost.detail.ab* pointer)
	{
		return null;
	}

	/// <summary>
	/// The first 8 bytes of the count hold its native pointer. When that word is zero there is
	/// nothing to pass to rv, so an empty shared count makes no call.
	/// </summary>
	internal unsafe static void releaseSharedCount(boost.detail.shared_count* a)
	{
		long num = *(long*)a;
		if (num != 0)
		{
			rv((ulong)num);
		}
	}

	/// <summary>
	/// Returns a constant equal to long.MaxValue minus 1, whatever allocator is passed.
	/// </summary>
	internal unsafe static ulong maxSize(std.aa* a)
	{
		return 9223372036854775806uL;
	}

	internal unsafe static void* allocate(ulong _Bytes)
	{
		void* result;
		if (_Bytes == 0)
		{
			result = null;
		}
		else if (_Bytes >= 4096)
		{
			result = sa(_Bytes);
		}
		else
		{
			result = @new(_Bytes);
		}
		return result;
	}

	internal unsafe static char* allocateChars(std.bu* _Al, ulong* _Count)
	{
		ulong num = *_Count;
		if (num > long.MaxValue)
		{
			sk();
		}
		return (char*)allocate(num * 2);
	}

	internal unsafe static void destroyBuffer(std.bz._Bxty* a)
	{
	}

	internal unsafe static void destroyAllocator(std.bv* a)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool isEmptyText(v* a)
	{
		return ack(a) == 0;
	}

	/// <summary>
	/// Tolerates null: a null symbology and a symbology without a level both give null, which
	/// isDefaultLevelLayer and layerOf rely on.
	/// </summary>
	internal static Level getLevel(BaseSymb symb)
	{
		return (symb == null || symb.Level == null) ? null : symb.Level;
	}

	/// <summary>
	/// Only the first symbology that has a level decides, checked in the order point, polyline,
	/// area. Example: point level id 3 with polyline level id 64 gives false, because the point
	/// symbology is checked first. A layer with no levels at all gives false. lay must not be null.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool isDefaultLevelLayer(Layer lay)
	{
		Level val = getLevel(lay.PointSymb);
		if (val != null)
		{
			return val.Id == 64;
		}
		val = getLevel(lay.PolyLineSymb);
		if (val != null)
		{
			return val.Id == 64;
		}
		val = getLevel(lay.AreaSymb);
		if (val != null)
		{
			return val.Id == 64;
		}
		return false;
	}

	internal unsafe static DexDrawDictionary* buildDrawDictionary(icm.Controller controller, DexParsersLoader* loader)
	{
		// importTable supplies the layers keyed by name. Only the values are used here; the keys
		// are ignored.
		Dictionary<string, Layer> val = controller.importTable();
		// The dictionary is obtained from the loader's data through acl and then alo, not
		// allocated here, and it is filled in place.
		DexDrawDictionary* result = alo(acl(loader));
		// Dictionary enumeration order decides which default-level layer is taken first. Null
		// layer values are skipped entirely.
		foreach (KeyValuePair<string, Layer> item in val)
		{
			Layer value = item.Value;
			if (value != null)
			{
				if (isDefaultLevelLayer(value))
				{
					// A default-level layer goes into the dictionary only when vu finds nothing
					// yet. The first such layer in iteration order wins, and later default-level
					// layers are dropped without a log entry.
					if (vu(result) == null)
					{
						aed(result, toNativeLayer(value));
						// aec receives ada(result) - 1 evaluated after aed, so it refers to the
						// value ada reports just after the default-level layer was added. Example:
						// 4 when ada returns 5.
						aec(result, ada(result) - 1);
					}
				}
				else
				{
					// Every non-null layer that fails isDefaultLevelLayer is added, so the
					// dictionary can hold any number of them. No check is made for repeated names.
					aed(result, toNativeLayer(value));
				}
			}
		}
		return result;
	}

	// Native layer (name, colour and point/line/area draw properties) for a layer.
	internal unsafe static DexLayer* toNativeLayer(Layer layer)
	{
		// The native layer is built in memory from aei sized to sizeof(DexLayer), then initialized
		// by aeg. The caller receives that pointer, and nothing in this method releases it.
		DexLayer* result = aeg((DexLayer*)aei((ulong)sizeof(DexLayer)));
		v name;
		// name is a stack v. It must stay alive until aeu has read it, and it is released with acj
		// immediately afterwards.
		toNativeString(&name, layer.Name);
		aeu(acg(result), &name);
		acj(&name);
		// The three symbologies of a layer carry its one colour; the line one is taken, as for a level.
		if (layer.PolyLineSymb != null && layer.PolyLineSymb.Color != null)
			aef(result, layer.PolyLineSymb.Color.ColorRefValue);
		// Point and line properties are added whenever the symbology exists. Area properties also
		// need isDexDrawAreaPropertiesValid, so an invalid area symbology leaves the layer without
		// area properties instead of failing.
		if (layer.PointSymb != null)
			aee(result, IDexDrawProperties.EDexDrawType.Point, (IDexDrawProperties*)layer.PointSymb.op_Implicit());
		if (layer.PolyLineSymb != null)
			aee(result, IDexDrawProperties.EDexDrawType.Line, (IDexDrawProperties*)layer.PolyLineSymb.op_Implicit());
		if (layer.AreaSymb != null && layer.AreaSymb.isDexDrawAreaPropertiesValid())
			aee(result, IDexDrawProperties.EDexDrawType.Area, (IDexDrawProperties*)layer.AreaSymb.op_Implicit());
		// Example: a layer with only a polyline symbology gets that symbology's colour and line
		// properties, and no point or area properties.
		return result;
	}

	// Constructs s (caller memory; free it with acj) holding text; a null text gives an empty string.
	internal unsafe static v* toNativeString(v* s, string text)
	{
		// fixed pins text so the garbage collector cannot move it while zx reads the characters.
		// For a null text, p is null.
		fixed (char* p = text)
		{
			return zx(s, p);
		}
	}

	// The exchange layer named after the symbology's level, appended when missing; without a level
	// (or a level name) the default layer.
	internal unsafe static DexLayer* layerOf(DexDrawDictionary* dict, BaseSymb symb)
	{
		Level level = getLevel(symb);
		v s;
		toNativeString(&s, level == null ? null : level.Name);
		// wc reads the name v during the call, and acj releases it right after. The returned layer
		// pointer itself is not released.
		DexLayer* result = wc(dict, &s, true);
		acj(&s);
		return result;
	}

	internal static int main(string[] args)
	{
		try
		{
			// Logging is initialized before anything else, so the catch block can record a failure
			// in Log.Access, in CreateSession or in the command itself.
			icm.Log.Init();
			icm.Log.Access(args);
			icm.Application.CreateSession();
			// Parse builds the command and op_FunctionCall runs it. An exception from either step
			// is logged and yields exit code 1, and so does a job that reports its failure.
			if (!arg.Parser.Parse(args).op_FunctionCall())
				return 1;
		}
		catch (Exception ex)
		{
			// Interpolating ex calls its ToString, so the log gets the type, the message and the
			// stack trace.
			icm.Log.Error($"Error while run program! [{ex}]");
			return 1;
		}
		// Reached only when the command returned true.
		return 0;
	}

	internal unsafe static void registerExitCleanup()
	{
		_atexit_m(&tk);
	}

	/// <summary>
	/// The buffer address is stored in the first 8 bytes of the object. It is passed to release and
	/// left as it is in the object.
	/// </summary>
	internal unsafe static void freeCharBuffer(msclr.interop.details.cc* a)
	{
		release((void*)(*(long*)a));
	}

	/// <summary>
	/// Keeps both the exception that stopped loading and a later one raised during cleanup. When
	/// cleanup catches a thrown object that is not an Exception, it passes null as the nested
	/// exception.
	/// </summary>
	internal static void throwNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new c.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Always throws. When called from initialize, the message is the text held in the
	/// language-support handle at the time of failure.
	/// </summary>
	internal static void throwModuleLoadException(string errorMessage)
	{
		throw new c.ModuleLoadException(errorMessage);
	}

	internal static void throwModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new c.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds handler to the module uninitializer's handler list; initializeUninitializer uses this
	/// to hook domainUnload.
	/// </summary>
	internal static void registerModuleUninitializer(EventHandler handler)
	{
		c.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Returns false while the native DLL entry reason is 0 or 1, and true for any other value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		return __scrt_native_dllmain_reason switch
		{
			0u => false,
			1u => false,
			_ => true,
		};
	}

	/// <summary>
	/// Ignores cookie and always returns 0. The KeepAlive call only touches a boxed constant.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int doNothing(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool needsInitialization()
	{
		// The clauses are checked left to right with short-circuiting, so tw() is not called when
		// tv() is true and pn is false.
		return (tv() && !pn) || (tw() && !pu && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool needsUninitialization()
	{
		return pl;
	}

	/// <summary>
	/// Each reset method only clears its flag; none of them tears down what the flag recorded.
	/// </summary>
	internal static void resetInitialized()
	{
		initialized = 0;
	}

	internal static void resetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void resetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void resetInitializedVtables()
	{
		initializedVtables = c.Progress.NotStarted;
	}

	internal static void resetInitializedNative()
	{
		initializedNative = c.Progress.NotStarted;
	}

	internal static void resetInitializedPerProcess()
	{
		initializedPerProcess = c.Progress.NotStarted;
	}

	internal static void resetInitializedPerAppDomain()
	{
		initializedPerAppDomain = c.Progress.NotStarted;
	}

	[SecuritySafeCritical]
	internal unsafe static void initializeDefaultAppDomain(c.LanguageSupport* a)
	{
		// The handle text is set before tz runs. If a failure follows, any caller that reads the
		// handle text, as initialize does, reports this message.
		setHandleText((cd*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		tz();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void initializeUninitializer(c.LanguageSupport* a)
	{
		// Sets the failure message first, then registers domainUnload, so the unload event later
		// triggers teardown for this domain.
		setHandleText((cd*)a, "The C++ module failed to load during registration for the unload events.\n");
		registerModuleUninitializer(new EventHandler(domainUnload));
	}

	[SecurityCritical]
	internal static void uninitializeAppDomain()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Ignores cookie and returns 0. The exit callbacks run first. _cexit and the reset of the
	/// native start-up state happen only while pq is set, and pq is then cleared. pn and pu are
	/// cleared on every call.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int uninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		pn = false;
		if (pq)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			pq = false;
		}
		pu = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	[SecurityCritical]
	internal static void domainUnload(object sender, EventArgs e)
	{
		// initialized keeps out domains that never finished set-up. The exchange returns the old
		// value, so when two unload notifications race, only the one that sees 0 goes on.
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			// po is decremented before the app-domain callbacks run. Example: with po at 2, the
			// first unloading domain leaves 1 and skips uq; the next brings it to 0 and calls uq
			// after its own callbacks.
			bool isLast = Interlocked.Decrement(ref po) == 0;
			uninitializeAppDomain();
			if (isLast)
			{
				uq();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cleanup(c.LanguageSupport* a, Exception innerException)
	{
		// Undoes initialize's increment of po the same way domainUnload does, but without the
		// initialized and uninitialized guard. initialize calls it only after its own increment
		// has happened.
		try
		{
			bool isLast = Interlocked.Decrement(ref po) == 0;
			uninitializeAppDomain();
			if (isLast)
			{
				uq();
			}
		}
		catch (Exception ex)
		{
			throwNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			throwNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static c.LanguageSupport* constructLanguageSupport(c.LanguageSupport* a)
	{
		// The language-support object begins with a GC handle slot. This fills it with a new
		// handle whose target is null, so getHandleText returns null until setHandleText runs.
		allocateHandle((cd*)a);
		return a;
	}

	[SecurityCritical]
	internal static unsafe void destroyLanguageSupport(c.LanguageSupport* a)
	{
		// Frees the handle and zeroes the slot. After this, getHandleText and setHandleText must
		// not be used on a.
		freeHandle((cd*)a);
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static unsafe void initialize(c.LanguageSupport* a)
	{
		// flag records whether po was incremented, so the failure path undoes only what this call
		// added.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			setHandleText((cd*)a, "The C++ module failed to load.\n");
			// The increment sits in the finally of an empty try inside a constrained region, so a
			// thread abort cannot land between the increment and the setting of flag.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref po);
				flag = true;
			}
			// The rest of start-up happens in un. Later steps may replace the handle text, and
			// whatever text is current when something throws becomes the ModuleLoadException
			// message.
			un(a);
		}
		catch (Exception innerException)
		{
			if (flag)
			{
				cleanup(a, innerException);
			}
			// Both catch blocks rethrow as ModuleLoadException. The catch-all handles thrown
			// objects that are not Exception and passes null as the inner exception.
			throwModuleLoadException(getHandleText((cd*)a), innerException);
		}
		catch
		{
			if (flag)
			{
				cleanup(a, null);
			}
			throwModuleLoadException(getHandleText((cd*)a), null);
		}
	}

	[SecuritySafeCritical]
	internal unsafe static string getHandleText(cd* a)
	{
		// The first 8 bytes of a hold the GCHandle as an IntPtr. The target is cast to string, so
		// a handle holding anything else throws InvalidCastException, and a zeroed slot from
		// freeHandle cannot be turned back into a handle.
		GCHandle val = GCHandle.FromIntPtr(new IntPtr(*(long*)a));
		return (string)val.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe cd* setHandleText(cd* a, string t)
	{
		GCHandle val = GCHandle.FromIntPtr(new IntPtr(*(long*)a));
		// Replacing the target reuses the same handle, so each new message costs no new handle.
		val.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void freeHandle(cd* a)
	{
		GCHandle val = GCHandle.FromIntPtr(new IntPtr(*(long*)a));
		val.Free();
		*(long*)a = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe cd* allocateHandle(cd* a)
	{
		// Allocates a normal, strong handle with a null target and stores its IntPtr as a 64-bit
		// value, the form every other accessor reads back.
		IntPtr val = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(long*)a = val.ToInt64();
		return a;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType getLockHandle()
	{
		// A null lockHandle gives null. Otherwise the GCHandle is rebuilt from the stored address
		// and returned boxed as a ValueType, which callers must unbox.
		if (lockHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(lockHandle));
		}
		return null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void setLockObject(object value)
	{
		// lockHandle is cleared before vc receives the new object.
		lockHandle = null;
		vc(value);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool isLockCreated()
	{
		return vd() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void addLockReference()
	{
		// Example: the first call finds no lock, creates one, resets the count to 0 and leaves it
		// at 1; each further call adds 1.
		if (!isLockCreated())
		{
			setLockObject(new object());
			lockCount = 0;
		}
		lockCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void removeLockReference()
	{
		// Each call must match an earlier addLockReference. When the count reaches 0, ve runs.
		lockCount--;
		if (lockCount == 0)
		{
			ve();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void enterLock()
	{
		// Monitor.Enter blocks until the object returned by vd is free. exitLock must then run on
		// the same thread, because Monitor.Exit throws SynchronizationLockException for a thread
		// that does not hold the lock.
		Monitor.Enter(vd());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void exitLock()
	{
		Monitor.Exit(vd());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool tryEnterLock()
	{
		// Returns false without blocking when no lock object exists. When one exists, it blocks
		// until the lock is held and then returns true. tryExitLock follows the same rule for
		// release.
		bool result = false;
		if (isLockCreated())
		{
			enterLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool tryExitLock()
	{
		bool result = false;
		if (isLockCreated())
		{
			exitLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acquireLockReference()
	{
		// Returns true when a lock object exists after the reference is added. _initatexit_m and
		// _initatexit_app_domain allocate their tables only in that case.
		addLockReference();
		return isLockCreated();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void releaseLockReference()
	{
		removeLockReference();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int num = 0;
		if (acquireLockReference())
		{
			// Same 256-byte, 32-entry set-up as _initatexit_app_domain, but stored in qg, qk and
			// qh. It returns 1 only when the lock reference succeeded and 0 otherwise.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			qg = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			qk = qg;
			qh = 32uL;
			num = 1;
		}
		return num;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		if (acquireLockReference())
		{
			// 256 bytes of unmanaged memory hold 32 function pointers of 8 bytes each. The begin
			// and end pointers both store the encoded address, so the table starts empty.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		// Returns 1 even when acquireLockReference fails and no table was allocated.
		return 1;
	}

	[SecurityCritical]
	internal unsafe static void prepareRuntime()
	{
		// vo runs before the runtime modes are applied. Then the file mode, commit mode and
		// thread-locale mode are each copied from their startup values into the runtime.
		vo();
		_set_fmode(_get_startup_file_mode());
		int num = _get_startup_commit_mode();
		*__p__commode() = num;
		_configthreadlocale(_get_startup_thread_locale_mode());
	}

	[DebuggerStepThrough]
	internal static ModuleHandle getModuleHandle()
	{
		// Returns the module that defines c.ThisModule; resolveFunctionPointer resolves its tokens
		// against this module.
		return typeof(c.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> resolveFunctionPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = getModuleHandle();
		// The pointer argument carries a metadata token. Its low 32 bits are resolved to a method
		// in this module, and that method's entry address is returned. A value that is not a
		// method token of this module makes ResolveMethodHandle throw.
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
