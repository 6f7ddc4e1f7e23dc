// Stand-in for the MSVC / C++ runtime support that the C++/CLI start-up code of the original
// assembly uses (module load and unload, atexit lists, the app-domain lock, std/boost/ATL helper
// types). No job reaches any of it: these are plain declarations so that Module1's start-up
// members compile. Nothing here has behaviour; methods are empty or return default.
using System;
using System.Runtime.InteropServices;

namespace c
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    // Start-up state block; Module1 reads its first eight bytes as a GCHandle (through cd*).
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport
    {
    }

    // Marker type whose Module gives Module1.getModuleHandle its module.
    internal sealed class ThisModule
    {
    }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    internal sealed class ModuleUninitializer
    {
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        public void AddHandler(EventHandler handler) { }
    }
}

namespace std
{
    internal struct aa { }
    internal struct bu { }
    internal struct bv { }

    internal struct bz
    {
        internal struct _Bxty { }
    }
}

namespace boost
{
    // shared_ptr<DexBreakline>: the object pointer then the control block (Module1.constructSharedPointer).
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct q { }
}

namespace boost.detail
{
    internal struct ab { }

    // Module1.releaseSharedCount reads its first eight bytes as the control-block pointer.
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct shared_count { }
}

namespace ATL
{
    internal struct CAtlComModule { }
}

namespace msclr.interop.details
{
    // Module1.freeCharBuffer reads its first eight bytes as the buffer pointer.
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct cc { }
}

// Handle block of LanguageSupport; Module1 reads and writes its first eight bytes as a GCHandle.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct cd { }

internal struct __std_type_info_data { }
internal struct __std_exception_data { }
internal struct _s__ThrowInfo { }
internal struct _RTL_CRITICAL_SECTION { }
// Declared in the global namespace so that it wins over mscorlib's internal type of that name.
internal struct _EXCEPTION_POINTERS { }
internal struct HINSTANCE__ { }

internal enum _crt_argv_mode
{
    _crt_argv_no_arguments,
    _crt_argv_expanded_arguments,
    _crt_argv_unexpanded_arguments
}

internal enum _crt_app_type
{
    _crt_unknown_app,
    _crt_console_app,
    _crt_gui_app
}

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}

// The Module1 members used only by the C++/CLI start-up code.
internal partial class Module1
{
    internal static bool pn;
    internal static bool pu;
    internal static bool pl;
    internal static bool pq;
    internal static int po;
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal unsafe static delegate*<void>* qg;
    internal unsafe static delegate*<void>* qk;
    internal static ulong qh;

    internal static bool tv() { return false; }
    internal static bool tw() { return false; }
    internal static void tz() { }
    internal static void tk() { }
    internal unsafe static void un(c.LanguageSupport* a) { }
    internal static void uq() { }
    internal static void vc(object value) { }
    internal static object vd() { return null; }
    internal static void ve() { }
    internal static void vo() { }
    internal static void rv(ulong p) { }
    internal unsafe static void* sa(ulong bytes) { return null; }
    internal static void sk() { }
    internal unsafe static int _atexit_m(delegate*<void> f) { return 0; }
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }

    // operator delete[] for the char buffers of msclr's native_buffer_node (nothing creates one).
    internal unsafe static void aci(void* p) { }
}
