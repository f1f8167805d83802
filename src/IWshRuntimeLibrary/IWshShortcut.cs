/*
 * Declares a COM-imported interface for a Windows shortcut object. The Guid attribute gives the
 * interface ID that the runtime requests from the COM object. Because the interface is ComImport,
 * every accessor is InternalCall, and the runtime's COM interop supplies each call. With no
 * InterfaceType attribute the interface is treated as dual, so callers bind either through its
 * vtable, where declaration order fixes each slot, or by DispId through IDispatch. Strings cross
 * as BSTRs and WindowStyle as an int; Load takes a path and Save takes none.
 */
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// A "shortcut" to Windows or another application. 
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("FullName")]
    [System.Runtime.InteropServices.Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    public interface IWshShortcut
    {
        #region IWshShortcut Members

        /// <summary>
        /// DispId 0 is the dispatch ID that late binding uses for an object's default value, which
        /// matches the DefaultMember attribute on the interface. This property declares only a
        /// getter, so C# code cannot assign it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        string FullName
        {
            // Each accessor repeats its property's DispId, and the BStr return marshalling turns
            // the COM string into a managed string on every read.
            [System.Runtime.InteropServices.DispId(0)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The properties carry DispIds 1000 to 1007 in declaration order, and the two methods
        /// carry 2000 and 2001. Each number must equal the one the COM object itself uses, or
        /// late-bound calls reach a different member or fail.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1000)]
        string Arguments 
        {
            [System.Runtime.InteropServices.DispId(1000)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            // In marks the value as passed only into the COM object, and MarshalAs BStr converts
            // the managed string to a BSTR for the call.
            [System.Runtime.InteropServices.DispId(1000)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(1001)]
        string Description 
        {
            [System.Runtime.InteropServices.DispId(1001)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.InteropServices.DispId(1001)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(1002)]
        string Hotkey 
        {
            [System.Runtime.InteropServices.DispId(1002)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.InteropServices.DispId(1002)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(1003)]
        string IconLocation 
        {
            [System.Runtime.InteropServices.DispId(1003)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.InteropServices.DispId(1003)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// Write-only, as the COM object defines it: it still takes its vtable slot between
        /// IconLocation and TargetPath.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1004)]
        string RelativePath 
        {
            [System.Runtime.InteropServices.DispId(1004)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// Its slots come right after RelativePath's lone setter. In the default dual layout,
        /// declaration order is vtable order, so adding, removing or reordering any member above
        /// would make this call and every later one land on the wrong COM method.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1005)]
        string TargetPath 
        {
            [System.Runtime.InteropServices.DispId(1005)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.InteropServices.DispId(1005)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// WindowStyle is the only property that is not a string: with no MarshalAs, its value
        /// crosses as a plain 32-bit integer in both directions.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1006)]
        int WindowStyle 
        {
            [System.Runtime.InteropServices.DispId(1006)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;

            [System.Runtime.InteropServices.DispId(1006)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(1007)]
        string WorkingDirectory 
        {
            [System.Runtime.InteropServices.DispId(1007)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.InteropServices.DispId(1007)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// Load sends its one argument as an input-only BSTR; whatever the COM object does with the
        /// path happens inside its own implementation, not in managed code.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2000)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Load([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PathLink);

        /// <summary>
        /// Save takes no argument and returns void, so under default COM interop a failure HRESULT
        /// from the object reaches the caller as a thrown exception rather than a return value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2001)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Save();

        #endregion
    }
}
