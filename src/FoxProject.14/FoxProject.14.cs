/*
 * Connects a native project and database module to .NET. It declares entry points into the native
 * library and the C library, and reads native wide strings, vectors and structs at fixed byte
 * offsets. Managed objects stay reachable from native memory because their GCHandle values are
 * stored in 4-byte root words, and every root goes through the same steps: allocated with a null
 * target, given a target, read back, then freed and zeroed. Configuration-set adapter calls each
 * create a short-lived set bound to the singleton runtime manager, forward one operation and
 * delete the set again, while the connection helpers open, query and describe SQL Server, ODBC and
 * Oracle connections behind native database objects and encrypt or decrypt stored passwords in
 * place. The rest handles module startup and shutdown: domain counting, unload handling, a
 * reference-counted lock, and growable exit lists of function pointers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Kofax.ConfigSetManager;
using Oracle.ManagedDataAccess.Client;

internal unsafe partial class Module1
{
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static a.ba nativeData1;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static a.ba nativeData2;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static a.ba nativeData3;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static a.ba nativeData4;

    /// <summary>
    /// Startup stage marker that resetVtableProgress puts back to NotStarted; nativeProgress,
    /// processProgress and appDomainProgress below have reset methods of the same kind.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress vtableProgress;

    /// <summary>
    /// Set to 1 by the first onDomainUnload through Interlocked.Exchange, so the domain teardown
    /// runs only once even if several unload events arrive; resetUninitializedFlag sets it back to
    /// 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int uninitializedFlag;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress nativeProgress;

    /// <summary>
    /// onDomainUnload does nothing while this is 0, so an unload before initialization finished
    /// skips all teardown; resetInitializedFlag returns it to 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int initializedFlag;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress processProgress;

    /// <summary>
    /// Cleared by resetDefaultDomainFlag together with the other startup markers.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool defaultDomainFlag;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress appDomainProgress;

    /// <summary>
    /// End of the per-domain exit list. Like its begin pointer it is stored encoded with
    /// EncodePointer, and together with __exit_list_size_app_domain it describes the list that
    /// _initatexit_app_domain creates.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static void** __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object that guards the exit lists. Null means there is no
    /// handle, and getLockHandle turns a non-null value back into a GCHandle.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static void* lockHandle;

    /// <summary>
    /// Number of references taken by addLockReference and not yet released. When
    /// releaseLockReference brings it to 0, the lock handle is freed.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int lockRefCount;

    /// <summary>
    /// Capacity of the per-domain exit list, counted in 4-byte entries rather than bytes: the
    /// initial 128-byte block holds 32 entries.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the per-domain exit list, kept encoded. _atexit_helper decodes it before use and
    /// may replace it after a reallocation.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static void** __onexitbegin_app_domain;

    /// <summary>
    /// Paired with EncodePointer. The exit-list begin and end pointers are kept encoded, so every
    /// read in _atexit_helper decodes them first and every write encodes them again.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void* DecodePointer(void* _Ptr);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Called by allocateAligned when malloc returns null. The return that follows that call in
    /// allocateAligned is reached only if this handler comes back.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int WideCharToMultiByte(uint codePage, uint flags, char* wideText, int wideLength, sbyte* buffer, int bufferLength, sbyte* defaultChar, int* usedDefaultChar);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void* newArray(uint size);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxDetectRethrow(void* exception);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __CxxUnregisterExceptionObject(void* exceptionObject, int rethrow);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxExceptionFilter(void* exception, void* type, int adjustments, void* buffer);

    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "free")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* block, uint size);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_copy(__std_exception_data* source, __std_exception_data* destination);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void raiseError(sbyte* message);

    /// <summary>
    /// Bound to the C library malloc, which returns null when it cannot allocate; allocateAligned
    /// and managedCreate test for that null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "malloc")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void* @new(uint size);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxRegisterExceptionObject(void* exception, void* storage);

    /// <summary>
    /// Used by the column move and copy helpers. memmove allows overlapping source and destination,
    /// so a range can be shifted within one vector.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void* memmove(void* destination, void* source, uint count);

    /// <summary>
    /// Also bound to free; releaseContext hands it the pointer stored in a context node.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "free")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void deallocate(void* block, uint size);

    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "free")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void deallocate(void* block);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_destroy(__std_exception_data* data);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* copyString(std.wstring* target, std.wstring* source);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* moveString(std.wstring* target, std.wstring* source);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyRefCounter(FoX.RefCounter* counter);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyAtlComModule(ATL.CAtlComModule* module);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void free(void* block);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void* LocalFree(void* memory);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* block);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void nativeShutdown();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProject(FoX.Project* project);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyWinOperationException(FoX.WinOperationException* exception);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectLocalizations(FoX.ProjectLocalizations* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyScriptVariables(FoX.ScriptVariables* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyValidationMethods(FoX.ValidationMethods* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectStorage(FoX.ProjectStorage* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyExtractionOnlineLearningSettings(FoX.ExtractionOnlineLearningSettings* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyDictionaries(FoX.Dictionaries* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyStandardDocumentSeparation(FoX.StandardDocumentSeparation* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyMatrixExceptions(FoX.MatrixExceptions* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyClassificationOnlineLearningSettings(FoX.ClassificationOnlineLearningSettings* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyCache(FoX.Cache* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyTableModels(FoX.TableModels* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyStructureMethods(FoX.StructureMethods* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyTrainableDocumentSeparation(FoX.TrainableDocumentSeparation* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectScripting(FoX.ProjectScripting* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyXmlNode(FoX.XmlNode* node);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.XmlProperty* getXmlProperty(FoX.XmlNode* node, std.wstring* name);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.XmlProperty* setXmlProperty(FoX.XmlNode* node, std.wstring* name, std.wstring* value);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getXmlPropertyValue(FoX.XmlNode* node, std.wstring* name);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyEncryptedProject(FoX.EncryptedProject* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectConsistencyChecker(FoX.ProjectConsistenyChecker* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyFolderDefs(FoX.FolderDefs* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyStructuredException(FoX.StructuredException* exception);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroySeparationSettings(FoX.SeparationSettings* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyNode(FoX.Node* node);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyDatabases(FoX.Databases* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyLocalizationSettings(FoX.LocalizationSettings* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyComposite(FoX.Composite* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyConnections(FoX.Connections* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectUpgrade(FoX.ProjectUpgrade* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyOcrErrors(FoX.OcrErrors* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.Representation.RepTag* getRepTag();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyDocSets(FoX.DocSets* target);

    /// <summary>
    /// The native side takes single-byte booleans, so both options and the result are marshaled as
    /// U1 rather than as the default 4-byte boolean.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool convertProject(std.wstring* path, std.wstring* target, std.wstring* settings, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool firstOption, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool secondOption);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectNotifications(FoX.ProjectNotifications* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyValidationSettings(FoX.ValidationSettings* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool isXmlTreeLoaded(FoX.XmlTree* tree);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool isXmlTreeModified(FoX.XmlTree* tree);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyDocReviewSettings(FoX.DocReviewSettings* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyTableHeaderPacks(FoX.TableHeaderPacks* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyWebSettings(FoX.WebSettings* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyCountrySettings(FoX.CountrySettings* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyClassifiers(FoX.Classifiers* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyClassificationSettings(FoX.ClassificationSettings* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyClassNodes(FoX.ClassNodes* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int compareWideStrings(char* first, char* second);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectProtection(FoX.ProjectProtection* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool checkPath(std.wstring* path);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyGlobalColumns(FoX.GlobalColumns* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyProjectWarnings(FoX.ProjectWarnings* target);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyFieldFormatters(FoX.FieldFormatters* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool iosIsGood(std.ios_base* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int iosGetFlags(std.ios_base* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern long iosWidth(std.ios_base* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern long iosWidth(std.ios_base* stream, long width);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyStream(std.iostream* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.ostream* constructOutputStream(std.ostream* stream, int state);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyStreamBuffer(std.streambuf* buffer);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void destroyStreamBase(std.ios* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.iostream* constructStream(std.iostream* stream, std.streambuf* buffer, int state);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setPutArea(std.streambuf* buffer, sbyte* first, sbyte* next, sbyte* last);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern sbyte* getBufferBase(std.streambuf* buffer);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setGetArea(std.streambuf* buffer, sbyte* first, sbyte* next, sbyte* last);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern sbyte* getBufferNext(std.streambuf* buffer);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern sbyte* getBufferEnd(std.streambuf* buffer);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern sbyte* getPutPointer(std.streambuf* buffer);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.ios* constructStreamBase(std.ios* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern sbyte getFillChar(std.ios* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.streambuf* getStreamBuffer(std.ios* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setStreamState(std.ios* stream, int state, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool reraise);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.ostream* flushOutputStream(std.ostream* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void finishOutput(std.ostream* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setPutArea(std.streambuf* buffer, sbyte* first, sbyte* last);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.streambuf* constructStreamBuffer(std.streambuf* buffer);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.ostream* getTiedStream(std.ios* stream);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void swapStreams(std.iostream* stream, std.iostream* other);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int putCharacter(std.streambuf* buffer, sbyte character);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void swapStreamBuffers(std.streambuf* buffer, std.streambuf* other);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern long writeCharacters(std.streambuf* buffer, sbyte* text, long count);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int wcsncpy_s(char* destination, uint destinationSize, char* source, uint count);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool checkEnvironment();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.XmlNode* loadXmlNode(std.wstring* path);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setXmlIntValue(FoX.XmlNode* node, std.wstring* name, int value);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int getXmlIntValue(FoX.XmlNode* node, std.wstring* name, int defaultValue);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* convertString(std.wstring* text);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.RefCounter* constructRefCounter(FoX.RefCounter* counter);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int addReference(FoX.RefCounter* counter);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int releaseReference(FoX.RefCounter* counter);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool convertToNarrowString(std.wstring* source, std.@string* target);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int _purecall();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern char* wcsstr(char* text, char* search);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setQueryText(FoX.SQLQuery* query, std.wstring* text);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getQueryText(FoX.SQLQuery* query, std.wstring* result);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getQueryTableName(FoX.SQLQuery* query, std.wstring* result);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int getParameterCount(FoX.SQLQuery* query);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int getColumnCount(FoX.SQLQuery* query);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getParameterName(FoX.SQLQuery* query, std.wstring* result, uint index);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int getConditionCount(FoX.SQLQuery* query);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getConditionName(FoX.SQLQuery* query, std.wstring* result, uint index);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int getValueCount(FoX.SQLQuery* query);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getValueName(FoX.SQLQuery* query, std.wstring* result, uint index);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getValueText(FoX.SQLQuery* query, std.wstring* result, uint index);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getConditionValue(FoX.SQLQuery* query, std.wstring* result, uint index);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern std.wstring* getParameterValue(FoX.SQLQuery* query, std.wstring* result, uint index);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool isSelectQuery(FoX.SQLQuery* query);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void addRow(FoX.SQLRecordSet* recordSet, FoX.SQLRow* row);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.SQLRow* createRow();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void addColumn(FoX.SQLRow* row, FoX.SQLColumn* column);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.SQLColumn* createColumn();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void setColumnData(FoX.SQLColumn* column, std.wstring* name, std.wstring* value);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern FoX.SQLTableField.eSQLFieldType getParameterType(FoX.SQLQuery* query, uint index);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool isUpdateQuery(FoX.SQLQuery* query);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void* _getFiberPtrId();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    [System.Runtime.InteropServices.DllImport("FoxProject.14.Native", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_wait(uint timeout);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();

    /// <summary>
    /// Copies a native wide string into a managed string. The length word at offset 16 sets how
    /// many characters are copied, so embedded null characters are kept. The capacity word at
    /// offset 20 sets where the characters are: below 8 they sit inline in the first 16 bytes, and
    /// from 8 up the first word points to them. Example: size 3 with capacity 7 reads three inline
    /// characters.
    /// </summary>
    internal static unsafe string toManagedString(std.wstring* _from_obj)
    {
        char* data = (char*)_from_obj;
        // Length counted in characters, not bytes. It is checked against int.MaxValue below
        // because the string constructor takes an int count.
        uint size = *((uint*)_from_obj + 4);
        if (8U <= *((uint*)_from_obj + 5))
        {
            data = *(char**)_from_obj;
        }
        // A length above int.MaxValue would become negative in the cast below, so it is rejected
        // first. The single text argument of this exception constructor is taken as the parameter
        // name.
        if ((uint)int.MaxValue < size)
        {
            throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        return new string(data, 0, (int)size);
    }

    /// <summary>
    /// Resolves assemblies whose names carry the checked prefix by probing two fixed subfolders of
    /// the installation. Any other name, or a name that finds no loadable file, returns null, and
    /// the runtime's usual load failure follows.
    /// </summary>
    internal static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
        if (args.Name.StartsWith("Kofax."))
        {
            // The base folder is one level above the directory of the executing assembly. CodeBase
            // is a URI, so it goes through Uri.LocalPath to become a file path first.
            string text = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "..");
            // The subfolders are probed in list order, and the first one holding a file that loads
            // wins.
            foreach (string item in new List<string> { "Configuration\\Kofax.ConfigSetManager\\bin", "ExtLibs\\Kofax\\KSMS_Interfaces" })
            {
                // The file name is the simple assembly name, the text before the first comma of
                // the display name, plus .dll. Version, culture and key token in the rest of the
                // name are not compared.
                string assemblyPath = Path.Combine(Path.Combine(text, item), args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll");
                if (File.Exists(assemblyPath))
                {
                    try
                    {
                        // A load failure is swallowed so that the next folder is tried.
                        return Assembly.LoadFrom(assemblyPath);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Hooks currentDomain_AssemblyResolve onto the current AppDomain's AssemblyResolve event when
    /// assemblyResolverRegistered is false.
    /// </summary>
    internal static void registerAssemblyResolver()
    {
        if (!assemblyResolverRegistered)
        {
            AppDomain.CurrentDomain.AssemblyResolve += currentDomain_AssemblyResolve;
        }
    }

    /// <summary>
    /// Frees the block whose address is stored in the first word of the context node. The node
    /// itself stays with its owner.
    /// </summary>
    internal static void releaseContext(msclr.interop.details.context_node* context)
    {
        deallocate(*(void**)context);
    }

    /// <summary>
    /// Appends a copy of value to a native vector of wide strings. The vector is three words:
    /// first, last and end of storage at offsets 0, 4 and 8, and each element takes 24 bytes. When
    /// last differs from end there is room, so the string is copy-constructed at last and last
    /// moves on by one element. Otherwise reallocateInsertCopy grows the storage and inserts the
    /// copy at the old end.
    /// </summary>
    internal static void vectorPushBackCopy(std.wstring_vector* vector, std.wstring* value)
    {
        // num is the address just past the last element, which is where the new string is built.
        uint num = *((uint*)vector + 1);
        if (*((uint*)vector + 2) != num)
        {
            constructStringCopy(num, value);
            *((uint*)vector + 1) += 24;
        }
        else
        {
            reallocateInsertCopy(vector, num, value);
        }
    }

    /// <summary>
    /// Same steps as vectorPushBackCopy, but the new element takes over the contents of value
    /// through constructStringMove or reallocateInsertMove instead of copying them.
    /// </summary>
    internal static void vectorPushBackMove(std.wstring_vector* vector, std.wstring* value)
    {
        uint num = *((uint*)vector + 1);
        if (*((uint*)vector + 2) != num)
        {
            constructStringMove(num, value);
            *((uint*)vector + 1) += 24;
        }
        else
        {
            reallocateInsertMove(vector, num, value);
        }
    }

    /// <summary>
    /// Releases the vector's element storage through freeStringVector.
    /// </summary>
    internal static void destroyVector(std.wstring_vector* vector)
    {
        freeStringVector(vector);
    }

    /// <summary>
    /// Returns the character pointer of a native wide string: the inline buffer itself while the
    /// capacity at offset 20 is below 8, otherwise the heap pointer in the first word. The same
    /// test is written out inline in many methods below.
    /// </summary>
    internal static char* stringData(std.wstring* text)
    {
        char* result = (char*)text;
        if (8L <= *((uint*)text + 5))
        {
            result = *(char**)text;
        }
        return result;
    }

    /// <summary>
    /// Allocators and small-buffer unions hold nothing to release, so these four destructors are
    /// empty.
    /// </summary>
    internal static void destroyStringAllocator(std.string_alloc* allocator)
    {
    }

    internal static void destroyVectorAllocator(std.vector_alloc* allocator)
    {
    }

    internal static void destroyStringBuffer(std.string_val._Bxty* buffer)
    {
    }

    internal static void destroyWideStringBuffer(std.wstring_val._Bxty* buffer)
    {
    }

    /// <summary>
    /// Makes a native wide string empty in place without freeing anything. It sets length 0, sets
    /// capacity 7 so the inline buffer is used (7 characters plus the terminator fit in its 16
    /// bytes), and writes a terminating zero as the first character. A heap buffer the string held
    /// before is not released here.
    /// </summary>
    internal static void initializeEmptyString(std.wstring* text)
    {
        *((uint*)text + 4) = 0u;
        *((uint*)text + 5) = 7u;
        *(short*)text = 0;
    }

    /// <summary>
    /// Fixed size limits for narrow and wide strings; the string passed in is not consulted.
    /// </summary>
    internal static uint maxNarrowStringSize(std.@string* text)
    {
        return 2147483647u;
    }

    /// <summary>
    /// Picks the new capacity for a wide-string vector: current capacity plus half of it, but at
    /// least newSize. Capacity is (end - first) / 24. 178956970 is the largest element count whose
    /// size of 24 bytes per element still fits in 32 bits, so when growing by half would pass it,
    /// newSize is returned instead. Example: capacity 10 grows to 15, so newSize 11 yields 15 and
    /// newSize 20 yields 20.
    /// </summary>
    internal static uint calculateVectorGrowth(std.wstring_vector* vector, uint newSize)
    {
        uint num = (uint)((int)(*((uint*)vector + 2) - *(uint*)vector) / 24);
        uint growth = num >> 1;
        // The check is written as a subtraction so that it cannot overflow itself, whereas num +
        // growth could wrap past uint.MaxValue for a large num.
        if (num > 178956970 - growth)
        {
            return newSize;
        }
        uint grownCapacity = growth + num;
        return Math.Max(grownCapacity, newSize);
    }

    /// <summary>
    /// Allocates raw storage for count wide strings of 24 bytes each without constructing them.
    /// Blocks of 4096 bytes or more go through allocateAligned, smaller non-empty ones go straight
    /// to malloc, and a count of zero returns null. Example: 100 strings need 2400 bytes and use
    /// malloc, while 200 need 4800 and get an aligned block.
    /// </summary>
    internal static std.wstring* allocateStringArray(std.wstring_allocator* allocator, uint count)
    {
        uint num = count * 24u;
        void* result;
        // When the byte size would overflow 32 bits, uint.MaxValue bytes are requested instead, so
        // the size never wraps to a small value that would give a block too short for count
        // elements.
        if (count > 178956970)
        {
            num = uint.MaxValue;
            result = allocateAligned(num);
        }
        else if (num >= 4096)
        {
            result = allocateAligned(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.wstring*)result;
    }

    internal static uint maxWideStringSize(std.wstring* text)
    {
        return 2147483646u;
    }

    /// <summary>
    /// Same allocation policy for wide characters at 2 bytes each: 1000 characters need 2000 bytes
    /// and use malloc, and 3000 need 6000 and use allocateAligned. Counts above int.MaxValue would
    /// wrap when doubled, so uint.MaxValue bytes are requested for them.
    /// </summary>
    internal static char* allocateChars(std.wchar_allocator* allocator, uint count)
    {
        uint num = count << 1;
        void* result;
        if (count > 2147483647)
        {
            num = uint.MaxValue;
            result = allocateAligned(num);
        }
        else if (num >= 4096)
        {
            result = allocateAligned(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (char*)result;
    }

    /// <summary>
    /// Returns a 32-byte aligned pointer inside a larger malloc block and stores the block's real
    /// start in the 4 bytes just before that pointer. The 35 extra bytes cover up to 31 bytes of
    /// rounding plus that 4-byte slot, so the result lies between block+4 and block+35. Example:
    /// block 0x1008 gives (0x1008 + 35) &amp; ~31 = 0x1020, and 0x1008 is written at 0x101C.
    /// Because the returned pointer is not the one malloc gave, releasing the memory needs the
    /// stored start.
    /// </summary>
    internal static void* allocateAligned(uint bytes)
    {
        uint num = bytes + 32 + 3;
        // If adding 35 wrapped around, the request is pinned to uint.MaxValue so it cannot be met
        // by a tiny block.
        num = ((num > bytes) ? num : uint.MaxValue);
        void* block = @new(num);
        if (block != null)
        {
            // Pointers are treated as 32-bit values here and in the write below, which matches the
            // 4-byte slot before the aligned address.
            void* ptr = (void*)(((uint)block + 32 + 3) & 0xFFFFFFE0u);
            *((uint*)ptr - 1) = (uint)block;
            return ptr;
        }
        // malloc returned null, so the invalid-parameter handler is raised instead of a null block
        // being returned.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    /// <summary>
    /// Replaces the characters of target with those of source, using the recorded length so that
    /// embedded nulls are kept. When both pointers are the same string, target is returned
    /// untouched.
    /// </summary>
    internal static std.wstring* assignString(std.wstring* target, std.wstring* source)
    {
        if (target != source)
        {
            char* data = (char*)source;
            if (8L <= *((uint*)source + 5))
            {
                data = *(char**)source;
            }
            assignChars(target, data, *((uint*)source + 4));
        }
        return target;
    }

    /// <summary>
    /// Frees the GCHandle held in the first word of the configuration set. The manager object it
    /// referred to is not touched, so other handles to it stay valid.
    /// </summary>
    internal static void managedDestroy(FoX.ConfigurationSetManaged* configSet)
    {
        freeRuntimeManagerHandle((RuntimeManagerRoot*)configSet);
    }

    /// <summary>
    /// Copy construction: the new set gets its own GCHandle to the same manager as other, so both
    /// share one manager object and each must be destroyed separately.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static FoX.ConfigurationSetManaged* managedConstruct(FoX.ConfigurationSetManaged* configSet, FoX.ConfigurationSetManaged* other)
    {
        allocRuntimeManagerHandle((RuntimeManagerRoot*)configSet, (RuntimeManagerRoot*)other);
        return configSet;
    }

    /// <summary>
    /// Same as the copying managedConstruct. The handle word of configSet is overwritten without
    /// being freed first, so configSet must not already own a handle.
    /// </summary>
    internal static FoX.ConfigurationSetManaged* managedCopy(FoX.ConfigurationSetManaged* configSet, FoX.ConfigurationSetManaged* other)
    {
        allocRuntimeManagerHandle((RuntimeManagerRoot*)configSet, (RuntimeManagerRoot*)other);
        return configSet;
    }

    /// <summary>
    /// Assignment reuses the handle that configSet already owns and only retargets it to the
    /// manager of other, so no handle is allocated or freed. configSet must hold a live handle.
    /// </summary>
    internal static FoX.ConfigurationSetManaged* managedAssign(FoX.ConfigurationSetManaged* configSet, FoX.ConfigurationSetManaged* other)
    {
        Kofax.ConfigSetManager.ConfigurationSetRuntimeManager runtimeManager = readRuntimeManager((RuntimeManagerRoot*)other);
        // GCHandle is a struct, but setting Target on this copy changes the shared handle slot, so
        // the change is seen through the word stored in configSet.
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)configSet);
        handle.Target = runtimeManager;
        return configSet;
    }

    /// <summary>
    /// Identical to managedAssign: the existing handle of configSet is retargeted to the manager of
    /// rhs.
    /// </summary>
    internal static FoX.ConfigurationSetManaged* managedAssignFrom(FoX.ConfigurationSetManaged* configSet, FoX.ConfigurationSetManaged* rhs)
    {
        Kofax.ConfigSetManager.ConfigurationSetRuntimeManager runtimeManager = readRuntimeManager((RuntimeManagerRoot*)rhs);
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)configSet);
        handle.Target = runtimeManager;
        return configSet;
    }

    /// <summary>
    /// Default construction: the handle starts with a null target, and getRuntimeManager returns
    /// null until setRuntimeManager stores a manager.
    /// </summary>
    internal static FoX.ConfigurationSetManaged* managedConstruct(FoX.ConfigurationSetManaged* configSet)
    {
        allocRuntimeManagerHandle((RuntimeManagerRoot*)configSet);
        return configSet;
    }

    /// <summary>
    /// Allocates a 4-byte native block, the size of one handle word, gives it an empty GCHandle and
    /// then points that handle at the singleton from ConfigurationSetRuntimeManager.GetInstance. In
    /// the adapter methods below each managedCreate is paired with managedDelete, so the block and
    /// handle live for one call while the manager itself persists.
    /// </summary>
    internal static FoX.ConfigurationSetManaged* managedCreate()
    {
        FoX.ConfigurationSetManaged* ptr = (FoX.ConfigurationSetManaged*)@new(4u);
        // flag becomes true only once construction has finished. If allocRuntimeManagerHandle
        // throws, the finally block frees the raw block so it is not leaked.
        bool flag = false;
        FoX.ConfigurationSetManaged* result;
        try
        {
            if (ptr != null)
            {
                allocRuntimeManagerHandle((RuntimeManagerRoot*)ptr);
                result = ptr;
            }
            else
            {
                result = null;
            }
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, 4u);
            }
        }
        FoX.ConfigurationSetManaged* configSet = result;
        // Every configuration set made here gets the same singleton as its target, so all of them
        // operate on one shared manager.
        setRuntimeManager((RuntimeManagerRoot*)configSet, Kofax.ConfigSetManager.ConfigurationSetRuntimeManager.GetInstance());
        return configSet;
    }

    // Frees a configuration set made by managedCreate: its handle and its native block.
    internal static void managedDelete(FoX.ConfigurationSetManaged* configSet)
    {
        // The handle word lives inside the block, so the handle is freed before the block is
        // released.
        managedDestroy(configSet);
        delete(configSet, 4u);
    }

    /// <summary>
    /// Converts both native strings by their recorded lengths and asks the manager to load. The
    /// first argument is a fixed group name that the manager receives on every load.
    /// </summary>
    internal static void managedLoad(FoX.ConfigurationSetManaged* configSet, std.wstring* configSetPath, std.wstring* activeConfigSet)
    {
        string text = toManagedString(configSetPath);
        string activeSetName = toManagedString(activeConfigSet);
        getRuntimeManager((RuntimeManagerRoot*)configSet).Load("Transformation", text, activeSetName);
    }

    /// <summary>
    /// Converts all four native strings, each by its recorded length, then forwards them to the
    /// manager with index unchanged.
    /// </summary>
    internal static void managedSetSettingDefault(FoX.ConfigurationSetManaged* configSet, std.wstring* settingGroup, std.wstring* objectName, std.wstring* propertyName, int index, std.wstring* defaultValue)
    {
        string groupText = toManagedString(settingGroup);
        string objectText = toManagedString(objectName);
        string propertyText = toManagedString(propertyName);
        string valueText = toManagedString(defaultValue);
        getRuntimeManager((RuntimeManagerRoot*)configSet).SetSettingDefault(groupText, objectText, propertyText, index, valueText);
    }

    /// <summary>
    /// Same conversion as managedSetSettingDefault, but the result goes to SetSettingValue instead.
    /// </summary>
    internal static void managedSetSettingValue(FoX.ConfigurationSetManaged* configSet, std.wstring* settingGroup, std.wstring* objectName, std.wstring* propertyName, int index, std.wstring* newValue)
    {
        string groupText = toManagedString(settingGroup);
        string objectText = toManagedString(objectName);
        string propertyText = toManagedString(propertyName);
        string valueText = toManagedString(newValue);
        getRuntimeManager((RuntimeManagerRoot*)configSet).SetSettingValue(groupText, objectText, propertyText, index, valueText);
    }

    /// <summary>
    /// Saves through the manager held in the handle, which is the singleton when the set comes from
    /// managedCreate.
    /// </summary>
    internal static void managedSave(FoX.ConfigurationSetManaged* configSet)
    {
        getRuntimeManager((RuntimeManagerRoot*)configSet).Save();
    }

    /// <summary>
    /// A static call that needs no configuration set; adapterClose uses it before clearing its own
    /// string.
    /// </summary>
    internal static void managedRemoveInstances()
    {
        ConfigurationSetRuntimeManager.RemoveInstances();
    }

    /// <summary>
    /// Converts the group and both names, then renames an object through the manager.
    /// </summary>
    internal static void managedRenameObject(FoX.ConfigurationSetManaged* configSet, std.wstring* settingGroup, std.wstring* oldName, std.wstring* newName)
    {
        string groupText = toManagedString(settingGroup);
        string oldText = toManagedString(oldName);
        string newText = toManagedString(newName);
        getRuntimeManager((RuntimeManagerRoot*)configSet).RenameObject(groupText, oldText, newText);
    }

    /// <summary>
    /// Same conversions as managedRenameObject, forwarded to RenameProperty.
    /// </summary>
    internal static void managedRenameProperty(FoX.ConfigurationSetManaged* configSet, std.wstring* settingGroup, std.wstring* oldName, std.wstring* newName)
    {
        string groupText = toManagedString(settingGroup);
        string oldText = toManagedString(oldName);
        string newText = toManagedString(newName);
        getRuntimeManager((RuntimeManagerRoot*)configSet).RenameProperty(groupText, oldText, newText);
    }

    /// <summary>
    /// Converts the group and object names and deletes the entry at index through the manager.
    /// </summary>
    internal static void managedDeleteObject(FoX.ConfigurationSetManaged* configSet, std.wstring* settingGroup, std.wstring* objectName, int index)
    {
        string groupText = toManagedString(settingGroup);
        string objectText = toManagedString(objectName);
        getRuntimeManager((RuntimeManagerRoot*)configSet).DeleteObject(groupText, objectText, index);
    }

    /// <summary>
    /// Reads the first word of root as a GCHandle and casts its target. An empty handle yields
    /// null, and a target of another type throws InvalidCastException. readRuntimeManager does
    /// exactly the same.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ConfigurationSetRuntimeManager getRuntimeManager(RuntimeManagerRoot* root)
    {
        return (ConfigurationSetRuntimeManager)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// Stores manager in the handle that root already owns, so the handle must have been allocated
    /// first, as managedCreate does.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static RuntimeManagerRoot* setRuntimeManager(RuntimeManagerRoot* root, Kofax.ConfigSetManager.ConfigurationSetRuntimeManager manager)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)root);
        handle.Target = manager;
        return root;
    }

    /// <summary>
    /// Frees the handle, then zeroes the word to mark the root as owning no handle any more.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void freeRuntimeManagerHandle(RuntimeManagerRoot* root)
    {
        ((GCHandle)(IntPtr)(*(int*)root)).Free();
        *(int*)root = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static RuntimeManagerRoot* allocRuntimeManagerHandle(RuntimeManagerRoot* root, RuntimeManagerRoot* other)
    {
        // Allocates a second handle to the same target as the handle of other, so two roots refer
        // to one object and each frees its own handle.
        GCHandle otherHandle = (GCHandle)(IntPtr)(*(int*)other);
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(otherHandle.Target);
        return root;
    }

    /// <summary>
    /// Allocates a new handle with a null target and writes its value into the first word of root
    /// as a 32-bit integer.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static RuntimeManagerRoot* allocRuntimeManagerHandle(RuntimeManagerRoot* root)
    {
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Same read as getRuntimeManager; used by the assignment methods to fetch the manager of the
    /// right-hand side.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static Kofax.ConfigSetManager.ConfigurationSetRuntimeManager readRuntimeManager(RuntimeManagerRoot* root)
    {
        return (ConfigurationSetRuntimeManager)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// Adds removeInstancesAtExit to the module exit list through _atexit_m, so it runs when that
    /// list is processed.
    /// </summary>
    internal static void registerExitHandler()
    {
        _atexit_m(&removeInstancesAtExit);
    }

    /// <summary>
    /// All adapter methods follow one pattern: a short-lived configuration set is created and bound
    /// to the singleton manager, the single operation runs, and the set is deleted. The adapter
    /// pointer is not read in these methods, so all state lives in the singleton.
    /// </summary>
    internal static void adapterSave(FoX.ConfigurationSetAdapter* adapter)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedSave(configSet);
        managedDelete(configSet);
    }

    /// <summary>
    /// Clears the manager instances, then truncates the wide string 4 bytes into the adapter to
    /// length 0 in place.
    /// </summary>
    internal static void adapterClose(FoX.ConfigurationSetAdapter* adapter)
    {
        managedRemoveInstances();
        // Only the length changes and a terminator is written; the string keeps its buffer and
        // capacity.
        setStringSize((std.wstring*)((byte*)adapter + 4), 0u);
    }

    /// <summary>
    /// Deletes the object entry at index through a temporary configuration set.
    /// </summary>
    internal static void adapterDeleteObject(FoX.ConfigurationSetAdapter* adapter, std.wstring* groupName, std.wstring* objectName, int index)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedDeleteObject(configSet, groupName, objectName, index);
        managedDelete(configSet);
    }

    /// <summary>
    /// The overload without an index deletes index 0.
    /// </summary>
    internal static void adapterDeleteObject(FoX.ConfigurationSetAdapter* adapter, std.wstring* groupName, std.wstring* objectName)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedDeleteObject(configSet, groupName, objectName, 0);
        managedDelete(configSet);
    }

    /// <summary>
    /// Renames an object through a temporary configuration set.
    /// </summary>
    internal static void adapterRenameObject(FoX.ConfigurationSetAdapter* adapter, std.wstring* groupName, std.wstring* oldName, std.wstring* newName)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedRenameObject(configSet, groupName, oldName, newName);
        managedDelete(configSet);
    }

    /// <summary>
    /// Renames a property through a temporary configuration set.
    /// </summary>
    internal static void adapterRenameProperty(FoX.ConfigurationSetAdapter* adapter, std.wstring* groupName, std.wstring* oldName, std.wstring* newName)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedRenameProperty(configSet, groupName, oldName, newName);
        managedDelete(configSet);
    }

    /// <summary>
    /// Forwards index exactly as given.
    /// </summary>
    internal static void adapterSetSettingValue(FoX.ConfigurationSetAdapter* adapter, std.wstring* settingGroup, std.wstring* objectName, std.wstring* propertyName, int index, std.wstring* newValue)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedSetSettingValue(configSet, settingGroup, objectName, propertyName, index, newValue);
        managedDelete(configSet);
    }

    /// <summary>
    /// The overload without an index writes index 0.
    /// </summary>
    internal static void adapterSetSettingValue(FoX.ConfigurationSetAdapter* adapter, std.wstring* settingGroup, std.wstring* objectName, std.wstring* propertyName, std.wstring* newValue)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedSetSettingValue(configSet, settingGroup, objectName, propertyName, 0, newValue);
        managedDelete(configSet);
    }

    /// <summary>
    /// Sets a default value at index through a temporary configuration set.
    /// </summary>
    internal static void adapterSetSettingDefault(FoX.ConfigurationSetAdapter* adapter, std.wstring* settingGroup, std.wstring* objectName, std.wstring* propertyName, int index, std.wstring* defaultValue)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedSetSettingDefault(configSet, settingGroup, objectName, propertyName, index, defaultValue);
        managedDelete(configSet);
    }

    /// <summary>
    /// The overload without an index sets the default for index 0.
    /// </summary>
    internal static void adapterSetSettingDefault(FoX.ConfigurationSetAdapter* adapter, std.wstring* settingGroup, std.wstring* objectName, std.wstring* propertyName, std.wstring* defaultValue)
    {
        FoX.ConfigurationSetManaged* configSet = managedCreate();
        managedSetSettingDefault(configSet, settingGroup, objectName, propertyName, 0, defaultValue);
        managedDelete(configSet);
    }

    /// <summary>
    /// Like assignString but without the self-assignment check; the pointer returned is whatever
    /// assignChars returns.
    /// </summary>
    internal static std.wstring* copyStringFrom(std.wstring* target, std.wstring* _Right)
    {
        char* data = (char*)_Right;
        if (8L <= *((uint*)_Right + 5))
        {
            data = *(char**)_Right;
        }
        return assignChars(target, data, *((uint*)_Right + 4));
    }

    /// <summary>
    /// Sets the length word and writes a terminating zero at the new end. Nothing is allocated, so
    /// newSize must not exceed the current capacity. Example: newSize 0 makes the string empty by
    /// writing the terminator over its first character.
    /// </summary>
    internal static void setStringSize(std.wstring* text, uint newSize)
    {
        *((uint*)text + 4) = newSize;
        char* data = (char*)text;
        if (8L <= *((uint*)text + 5))
        {
            data = *(char**)text;
        }
        *(short*)(data + newSize) = 0;
    }

    /// <summary>
    /// The string buffer and the stream base are both destroyed through the address 104 bytes into
    /// the stream, the buffer first.
    /// </summary>
    internal static void destroyStringStream(std.stringstream* stream)
    {
        std.stringstream* streamBase = (std.stringstream*)((byte*)stream + 104);
        destroyStringStreamBuffer(streamBase);
        destroyStreamBase((std.ios*)streamBase);
    }

    /// <summary>
    /// The connection type is read 16 enum-sized slots into the native connection, and the
    /// initialization state one slot after it. copyConnection writes the type into the same slot.
    /// </summary>
    internal static FoX.eConnectionType getConnectionType(FoX.Connection* connection)
    {
        return *((FoX.eConnectionType*)connection + 16);
    }

    internal static FoX.eInitializationState getInitializationState(FoX.Connection* connection)
    {
        return *((FoX.eInitializationState*)connection + 17);
    }

    internal static void setInitializationState(FoX.Connection* connection, FoX.eInitializationState newConnectionState)
    {
        *((FoX.eInitializationState*)connection + 17) = newConnectionState;
    }

    /// <summary>
    /// Creates the wrapper on first use through ensureDatabaseWrapper, then returns the pointer
    /// stored 72 bytes into the connection.
    /// </summary>
    internal static mFoX.DatabaseWrapper* getDatabaseWrapper(FoX.Connection* connection)
    {
        ensureDatabaseWrapper(connection);
        return *(mFoX.DatabaseWrapper**)((byte*)connection + 72);
    }

    /// <summary>
    /// Marks the connection NOT_INITIALIZED and closes the connection of the wrapper if a wrapper
    /// exists. The wrapper stays allocated, so initializeConnection can open it again.
    /// closeConnection below does exactly the same.
    /// </summary>
    internal static void releaseConnection(FoX.Connection* connection)
    {
        *((FoX.eInitializationState*)connection + 17) = FoX.eInitializationState.NOT_INITIALIZED;
        void* ptr = *(void**)((byte*)connection + 72);
        if (ptr != null)
        {
            closeWrapperConnection(ptr);
        }
    }

    /// <summary>
    /// Same steps as releaseConnection: reset the state, then close the wrapper connection if a
    /// wrapper has been created.
    /// </summary>
    internal static void closeConnection(FoX.Connection* connection)
    {
        *((FoX.eInitializationState*)connection + 17) = FoX.eInitializationState.NOT_INITIALIZED;
        void* ptr = *(void**)((byte*)connection + 72);
        if (ptr != null)
        {
            closeWrapperConnection(ptr);
        }
    }

    /// <summary>
    /// Ensures the wrapper exists, opens it, and records INITIALIZED_SUCCESS or INITIALIZED_FAILED,
    /// so later getInitializationState calls see the outcome without opening again. Returns the
    /// result of the open.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool initializeConnection(FoX.Connection* connection)
    {
        ensureDatabaseWrapper(connection);
        bool flag = openWrapperConnection(*(mFoX.DatabaseWrapper**)((byte*)connection + 72));
        *((FoX.eInitializationState*)connection + 17) = ((!flag) ? FoX.eInitializationState.INITIALIZED_FAILED : FoX.eInitializationState.INITIALIZED_SUCCESS);
        return flag;
    }

    /// <summary>
    /// Copies the two wide strings at offsets 16 and 40 and the connection type. The initialization
    /// state and the wrapper pointer are not copied, so the target keeps its own.
    /// </summary>
    internal static void copyConnection(FoX.Connection* connection, FoX.Connection* pOther)
    {
        assignString((std.wstring*)((byte*)connection + 16), (std.wstring*)((byte*)pOther + 16));
        assignString((std.wstring*)((byte*)connection + 40), (std.wstring*)((byte*)pOther + 40));
        *((FoX.eConnectionType*)connection + 16) = *((FoX.eConnectionType*)pOther + 16);
    }

    /// <summary>
    /// Translates one layout of open-mode flags into another: flag 1 clear starts from 4 and set
    /// starts from 0, flag 2 clear adds 2, flag 8 is kept as 8, and flag 4 becomes 0x10. Example:
    /// mode 0 gives 6, mode 3 gives 0, and mode 5 gives 0x12.
    /// </summary>
    internal static int convertOpenMode(int mode)
    {
        int num = ((mode & 1) != 0) ? 0 : 4;
        if ((mode & 2) == 0)
        {
            num |= 2;
        }
        if ((mode & 8) != 0)
        {
            num |= 8;
        }
        if ((mode & 4) != 0)
        {
            num |= 0x10;
        }
        return num;
    }

    /// <summary>
    /// Discards the current contents, then reloads the buffer from a narrow string using its
    /// recorded length and the mode word of the buffer at offset 60. Narrow strings keep their
    /// characters inline until capacity reaches 16, twice the wide limit, because each character
    /// takes one byte.
    /// </summary>
    internal static void setStringBuffer(std.stringbuf* buffer, std.@string* _Newstr)
    {
        tidyStringBuffer(buffer);
        uint size = *((uint*)_Newstr + 4);
        sbyte* data = (sbyte*)_Newstr;
        if (16L <= *((uint*)_Newstr + 5))
        {
            data = *(sbyte**)_Newstr;
        }
        initializeStringBuffer(buffer, data, size, *((int*)buffer + 15));
    }

    /// <summary>
    /// Swaps the base stream-buffer state first, then the two words at offsets 56 and 60, the
    /// second of which setStringBuffer also reads. Swapping a buffer with itself does nothing.
    /// </summary>
    internal static void swapStringBuffers(std.stringbuf* buffer, std.stringbuf* _Right)
    {
        if (buffer != _Right)
        {
            swapStreamBuffers((std.streambuf*)buffer, (std.streambuf*)_Right);
            int num = *((int*)buffer + 14);
            *((int*)buffer + 14) = *((int*)_Right + 14);
            *((int*)_Right + 14) = num;
            int bufferState = *((int*)buffer + 15);
            *((int*)buffer + 15) = *((int*)_Right + 15);
            *((int*)_Right + 15) = bufferState;
        }
    }

    /// <summary>
    /// Narrow counterpart of stringData, with the inline limit at capacity 16.
    /// </summary>
    internal static sbyte* narrowStringData(std.@string* text)
    {
        sbyte* result = (sbyte*)text;
        if (16L <= *((uint*)text + 5))
        {
            result = *(sbyte**)text;
        }
        return result;
    }

    /// <summary>
    /// The base database constructor and destructor have nothing to do; the connection string is
    /// set through createDatabase and setConnectionString instead.
    /// </summary>
    internal static void destroyDatabaseBase(mFoX.DatabaseBase* database)
    {
    }

    internal static void initializeDatabaseBase(mFoX.DatabaseBase* database, std.wstring* connectionString)
    {
    }

    /// <summary>
    /// The database object sits 8 bytes into the wrapper, and its handle string receives the new
    /// connection string.
    /// </summary>
    internal static void setWrapperConnectionString(mFoX.DatabaseWrapper* wrapper, std.wstring* connectionString)
    {
        setConnectionString(*(mFoX.DatabaseBase**)((byte*)wrapper + 8), connectionString);
    }

    /// <summary>
    /// Thin forwarders: decodePassword decrypts and encodePassword encrypts the password string in
    /// place.
    /// </summary>
    internal static void decodePassword(std.wstring* password)
    {
        decryptPassword(password);
    }

    internal static void encodePassword(std.wstring* password)
    {
        encryptPassword(password);
    }

    /// <summary>
    /// Forwards to getLastSystemError, which fills errorMessage and returns its flag unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool getLastError(std.wstring* errorMessage)
    {
        return getLastSystemError(errorMessage);
    }

    /// <summary>
    /// Frees the string handle and zeroes the root word, the same as the other free methods.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void freeStringHandle(StringRoot* root)
    {
        ((GCHandle)(IntPtr)(*(int*)root)).Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Releases the pointer storage of the column vector; the columns it points to are not freed
    /// here.
    /// </summary>
    internal static void destroyColumnVector(std.column_vector* vector)
    {
        freeVectorStorage(vector);
    }

    /// <summary>
    /// The elements are raw column pointers, so destroying a range of them does nothing.
    /// </summary>
    internal static void destroyColumnRange(std.column_vector* vector, mFoX.TableColumn** first, mFoX.TableColumn** last)
    {
    }

    /// <summary>
    /// A table wrapper holds its table object 8 bytes in, and this method and the four after it
    /// only forward to that object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isTableWrapperOpen(mFoX.DatabaseTableWrapper* wrapper)
    {
        return isTableOpen(*(mFoX.DatabaseTableBase**)((byte*)wrapper + 8));
    }

    internal static void closeTableWrapper(mFoX.DatabaseTableWrapper* wrapper)
    {
        closeTable(*(mFoX.DatabaseTableBase**)((byte*)wrapper + 8));
    }

    internal static void executeTableQuery(mFoX.DatabaseTableWrapper* wrapper, FoX.SQLQuery* pQuery, FoX.SQLRecordSet* result)
    {
        queryTable(*(mFoX.DatabaseTableBase**)((byte*)wrapper + 8), pQuery, result);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool checkTableWrapper(mFoX.DatabaseTableWrapper* wrapper)
    {
        return checkTable(*(mFoX.DatabaseTableBase**)((byte*)wrapper + 8));
    }

    internal static void setTableConnectionString(mFoX.DatabaseTableWrapper* wrapper, std.wstring* connectionString)
    {
        setTableDatabaseConnectionString(*(mFoX.DatabaseTableBase**)((byte*)wrapper + 8), connectionString);
    }

    /// <summary>
    /// SQL Server and Oracle databases report a fixed family, while ODBC works its family out from
    /// the driver name in getOdbcSqlFamily.
    /// </summary>
    internal static mFoX.eSQLFamily getSqlServerFamily(mFoX.DatabaseSQL* database)
    {
        return mFoX.eSQLFamily.SQLSERVER;
    }

    internal static mFoX.eSQLFamily getOracleFamily(mFoX.DatabaseORA* database)
    {
        return mFoX.eSQLFamily.ORACLE;
    }

    /// <summary>
    /// Creates the native database object for connectionType: a 40-byte block for SQL Server, ODBC
    /// or Oracle, each built by its own constructor. Any other type returns null without
    /// allocating. On success the connection string is stored in the managed string handle 4 bytes
    /// in, and the type at offset 8.
    /// </summary>
    internal static mFoX.DatabaseBase* createDatabase(std.wstring* connectionString, mFoX.eConnectionType connectionType)
    {
        mFoX.DatabaseBase* result = null;
        if (connectionType == mFoX.eConnectionType.eSQL)
        {
            mFoX.DatabaseSQL* sqlBlock = (mFoX.DatabaseSQL*)@new(40u);
            // If the constructor throws, sqlConstructed stays false and the finally block frees
            // the raw block; a null block skips construction. The ODBC and Oracle branches below
            // use the same guard.
            bool sqlConstructed = false;
            mFoX.DatabaseSQL* sqlDatabase;
            try
            {
                sqlDatabase = (sqlBlock != null) ? constructSqlDatabase(sqlBlock) : null;
                sqlConstructed = true;
            }
            finally
            {
                if (!sqlConstructed)
                {
                    delete(sqlBlock, 40u);
                }
            }
            result = (mFoX.DatabaseBase*)sqlDatabase;
        }
        else if (connectionType == mFoX.eConnectionType.eODBC)
        {
            mFoX.DatabaseODBC* odbcBlock = (mFoX.DatabaseODBC*)@new(40u);
            bool odbcConstructed = false;
            mFoX.DatabaseODBC* odbcDatabase;
            try
            {
                odbcDatabase = (odbcBlock != null) ? constructOdbcDatabase(odbcBlock) : null;
                odbcConstructed = true;
            }
            finally
            {
                if (!odbcConstructed)
                {
                    delete(odbcBlock, 40u);
                }
            }
            result = (mFoX.DatabaseBase*)odbcDatabase;
        }
        else if (connectionType == mFoX.eConnectionType.eORA)
        {
            mFoX.DatabaseORA* oracleBlock = (mFoX.DatabaseORA*)@new(40u);
            bool oracleConstructed = false;
            mFoX.DatabaseORA* oracleDatabase;
            try
            {
                oracleDatabase = (oracleBlock != null) ? constructOracleDatabase(oracleBlock) : null;
                oracleConstructed = true;
            }
            finally
            {
                if (!oracleConstructed)
                {
                    delete(oracleBlock, 40u);
                }
            }
            result = (mFoX.DatabaseBase*)oracleDatabase;
        }
        if (result != null)
        {
            char* data = (char*)connectionString;
            if (8L <= *((uint*)connectionString + 5))
            {
                data = *(char**)connectionString;
            }
            // new string(char*) stops at the first null character, so unlike toManagedString this
            // ignores the recorded length.
            string value = new string(data);
            setHandleString((StringRoot*)((byte*)result + 4), value);
            *(mFoX.eConnectionType*)((byte*)result + 8) = connectionType;
        }
        return result;
    }

    /// <summary>
    /// Replaces the target of the existing handle at offset 4, so that handle must already be
    /// allocated, as createDatabase ensures. The text is read up to the first null character, as in
    /// createDatabase.
    /// </summary>
    internal static void setConnectionString(mFoX.DatabaseBase* database, std.wstring* connectionString)
    {
        char* data = (char*)connectionString;
        if (8L <= *((uint*)connectionString + 5))
        {
            data = *(char**)connectionString;
        }
        setHandleString((StringRoot*)((byte*)database + 4), new string(data));
    }

    /// <summary>
    /// Asks the managed connection behind the database for its state; only ConnectionState.Open
    /// counts as open.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isDatabaseOpen(mFoX.DatabaseBase* database)
    {
        return getDatabaseConnection(database).State == ConnectionState.Open;
    }

    /// <summary>
    /// Encrypts the wide string in place. Its text is written as UTF-8 through a DES CryptoStream,
    /// and the cipher bytes are stored back as Base64. Key and IV are both the ASCII bytes of one
    /// 8-character constant, the length DES needs, and decryptPassword must use the same pair.
    /// Example: a 5-character ASCII password gives 5 bytes, padded to one 8-byte block, which
    /// becomes 12 Base64 characters.
    /// </summary>
    internal static void encryptPassword(std.wstring* password)
    {
        char* data = (char*)password;
        if (8L <= *((uint*)password + 5))
        {
            data = *(char**)password;
        }
        // Read up to the first null character, not by the recorded length.
        string s = new string(data);
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(Encoding.ASCII.GetBytes("CHANGEME"), Encoding.ASCII.GetBytes("CHANGEME")), CryptoStreamMode.Write);
        StreamWriter streamWriter = new StreamWriter(cryptoStream);
        streamWriter.Write(s);
        streamWriter.Flush();
        // FlushFinalBlock writes the last padded block. Without it the cipher text would lack its
        // final block and could not be decrypted.
        cryptoStream.FlushFinalBlock();
        streamWriter.Flush();
        // GetBuffer may return an array larger than the data, so only memoryStream.Length bytes
        // are encoded. The Base64 text then overwrites the original password.
        toNativeString(Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length), password);
        streamWriter.Close();
        cryptoStream.Close();
        memoryStream.Close();
        des.Clear();
    }

    /// <summary>
    /// Reverses encryptPassword in place: Base64 decoding, DES decryption with the same key and IV,
    /// then text decoding by StreamReader. Text that is not valid Base64 throws FormatException,
    /// and bytes that do not decrypt to valid padding throw CryptographicException; in both cases
    /// the password is left as it was.
    /// </summary>
    internal static void decryptPassword(std.wstring* password)
    {
        char* data = (char*)password;
        if (8L <= *((uint*)password + 5))
        {
            data = *(char**)password;
        }
        string text = new string(data);
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(text));
        CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(Encoding.ASCII.GetBytes("CHANGEME"), Encoding.ASCII.GetBytes("CHANGEME")), CryptoStreamMode.Read);
        StreamReader streamReader = new StreamReader(cryptoStream);
        toNativeString(streamReader.ReadToEnd(), password);
        streamReader.Close();
        cryptoStream.Close();
        memoryStream.Close();
        des.Clear();
    }

    /// <summary>
    /// Oracle, ODBC and SQL connections each use the same handle pattern as the runtime manager:
    /// allocated with a null target, given a target here, read back, and freed with the word
    /// zeroed.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static OracleConnectionRoot* setOracleConnection(OracleConnectionRoot* root, OracleConnection connection)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)root);
        handle.Target = connection;
        return root;
    }

    /// <summary>
    /// Frees the Oracle connection handle and zeroes the root; the connection object itself is not
    /// closed here.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void freeOracleConnectionHandle(OracleConnectionRoot* root)
    {
        ((GCHandle)(IntPtr)(*(int*)root)).Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Creates the empty handle that setOracleConnection later fills.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static OracleConnectionRoot* allocOracleConnectionHandle(OracleConnectionRoot* root)
    {
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// ODBC version of the same set and free pair.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static OdbcConnectionRoot* setOdbcConnection(OdbcConnectionRoot* root, OdbcConnection connection)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)root);
        handle.Target = connection;
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void freeOdbcConnectionHandle(OdbcConnectionRoot* root)
    {
        ((GCHandle)(IntPtr)(*(int*)root)).Free();
        *(int*)root = 0;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static OdbcConnectionRoot* allocOdbcConnectionHandle(OdbcConnectionRoot* root)
    {
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// SQL Server version of the same set and free pair.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static SqlConnectionRoot* setSqlConnection(SqlConnectionRoot* root, SqlConnection connection)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)root);
        handle.Target = connection;
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void freeSqlConnectionHandle(SqlConnectionRoot* root)
    {
        ((GCHandle)(IntPtr)(*(int*)root)).Free();
        *(int*)root = 0;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static SqlConnectionRoot* allocSqlConnectionHandle(SqlConnectionRoot* root)
    {
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Returns the string held by the handle, or null for an empty one.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static string getHandleString(StringRoot* root)
    {
        return (string)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// Retargets an existing string handle. initializeDefaultDomain, registerUnloadHandler and
    /// initializeLanguageSupport use it to record the current failure message.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static StringRoot* setHandleString(StringRoot* root, string value)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)root);
        handle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static StringRoot* allocStringHandle(StringRoot* root)
    {
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Empty body: name and type are left as the caller set them.
    /// </summary>
    internal static void getColumnInfo(mFoX.DatabaseTableBase* table, int index, std.wstring* name, int* type)
    {
    }

    /// <summary>
    /// A table counts as open when the word at offset 40 is nonzero. Only otherwise is the database
    /// at offset 4 asked, through isDatabaseOpen.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isTableOpen(mFoX.DatabaseTableBase* table)
    {
        return *((int*)table + 10) != 0 || isDatabaseOpen(*(mFoX.DatabaseBase**)((byte*)table + 4));
    }

    /// <summary>
    /// Resets first, last and end to null, then allocates room for newCapacity column pointers with
    /// last equal to first. Zero capacity returns false and leaves the vector empty, and more than
    /// 1073741823 entries, the largest count whose 4-byte size fits in 32 bits, calls
    /// throwVectorTooLong. Example: capacity 5 sets end to first plus 20 bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool allocateColumnVector(std.column_vector* vector, uint newCapacity)
    {
        *(uint*)vector = 0u;
        *((uint*)vector + 1) = 0u;
        *((uint*)vector + 2) = 0u;
        if (newCapacity == 0)
        {
            return false;
        }
        if (newCapacity > 1073741823)
        {
            throwVectorTooLong();
        }
        mFoX.TableColumn** ptr = allocateColumnArray((std.column_allocator*)vector, newCapacity);
        *(uint*)vector = (uint)ptr;
        *((uint*)vector + 1) = (uint)ptr;
        *((uint*)vector + 2) = (uint)((int)newCapacity * 4 + (nint)ptr);
        return true;
    }

    /// <summary>
    /// Same allocation policy as allocateStringArray with 4-byte entries: 1000 pointers (4000
    /// bytes) use malloc, and 1024 pointers (4096 bytes) use allocateAligned.
    /// </summary>
    internal static mFoX.TableColumn** allocateColumnArray(std.column_allocator* allocator, uint count)
    {
        uint num = count << 2;
        void* result;
        if (count > 1073741823)
        {
            num = uint.MaxValue;
            result = allocateAligned(num);
        }
        else if (num >= 4096)
        {
            result = allocateAligned(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (mFoX.TableColumn**)result;
    }

    /// <summary>
    /// Copies the pointer range byte for byte with memmove and returns the end of the destination
    /// range. Example: three pointers are 12 bytes, so the result is dest plus three entries.
    /// copyColumns and moveColumnsWith work the same way.
    /// </summary>
    internal static mFoX.TableColumn** moveColumns(mFoX.TableColumn** _First, mFoX.TableColumn** _Last, mFoX.TableColumn** _Dest, std.column_allocator* allocator)
    {
        uint num = (uint)((int)_Last - (nint)_First);
        memmove(_Dest, _First, num);
        return (mFoX.TableColumn**)((int)num + (nint)_Dest);
    }

    internal static mFoX.TableColumn** copyColumns(mFoX.TableColumn** _First, mFoX.TableColumn** _Last, mFoX.TableColumn** _Dest)
    {
        uint num = (uint)((int)_Last - (nint)_First);
        memmove(_Dest, _First, num);
        return (mFoX.TableColumn**)((int)num + (nint)_Dest);
    }

    /// <summary>
    /// Maps a .NET type full name, as found in a column schema, to a field type by exact,
    /// case-sensitive match. Byte and SByte both map to eSQLByte, and any other name, such as
    /// System.Guid, gives NOTDEF.
    /// </summary>
    internal static FoX.SQLTableField.eSQLFieldType getFieldType(string columnType)
    {
        FoX.SQLTableField.eSQLFieldType eSQLFieldType = FoX.SQLTableField.eSQLFieldType.NOTDEF;
        if (columnType.Equals("System.String"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLString;
        }
        else if (columnType.Equals("System.Boolean"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLBoolean;
        }
        else if (columnType.Equals("System.Byte"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLByte;
        }
        else if (columnType.Equals("System.SByte"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLByte;
        }
        else if (columnType.Equals("System.Int32"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLInt;
        }
        else if (columnType.Equals("System.Int16"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLShort;
        }
        else if (columnType.Equals("System.Int64"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLLong;
        }
        else if (columnType.Equals("System.Single"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLFloat;
        }
        else if (columnType.Equals("System.Double"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLDouble;
        }
        else if (columnType.Equals("System.Decimal"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLDecimal;
        }
        else if (columnType.Equals("System.DateTime"))
        {
            eSQLFieldType = FoX.SQLTableField.eSQLFieldType.eSQLDateTime;
        }
        return eSQLFieldType;
    }

    /// <summary>
    /// Turns field text into a boxed value of the .NET type for the field type. Numeric and date
    /// conversions use the current culture and throw FormatException or OverflowException on bad
    /// input. NOTDEF and unknown types return the text unchanged.
    /// </summary>
    internal static object convertFieldValue(string value, FoX.SQLTableField.eSQLFieldType type)
    {
        // For booleans, 0 is false and 1 or -1 are true before Convert.ToBoolean is tried, and
        // that accepts only True or False in any letter case, so text such as yes throws
        // FormatException.
        return type switch
        {
            FoX.SQLTableField.eSQLFieldType.eSQLString => value, 
            FoX.SQLTableField.eSQLFieldType.eSQLBoolean => !value.Equals("0") && (value.Equals("1") || value.Equals("-1") || Convert.ToBoolean(value)), 
            FoX.SQLTableField.eSQLFieldType.eSQLByte => Convert.ToByte(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLInt => Convert.ToInt32(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLShort => Convert.ToInt16(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLLong => Convert.ToInt64(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLFloat => Convert.ToSingle(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLDouble => Convert.ToDouble(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLDecimal => Convert.ToDecimal(value), 
            FoX.SQLTableField.eSQLFieldType.eSQLDateTime => Convert.ToDateTime(value), 
            _ => value, 
        };
    }

    /// <summary>
    /// Compares a native wide string with a null-terminated wide string. The terminator is found
    /// first to get the length, and only equal lengths go on to compareChars. Example: a stored abc
    /// against abc has lengths 3 and 3 and equal characters, so the result is true; against ab the
    /// lengths 3 and 2 differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool stringEquals(std.wstring* _Left, char* _Ptr)
    {
        char* ptr = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                ptr++;
            }
            while (*(short*)ptr != 0);
        }
        // The byte distance is halved because each wide character takes 2 bytes.
        int num = (int)((long)((byte*)ptr - (byte*)_Ptr) >> 1);
        char* leftData = (char*)_Left;
        if (8L <= *((uint*)_Left + 5))
        {
            leftData = *(char**)_Left;
        }
        uint leftSize = *((uint*)_Left + 4);
        return leftSize == num && compareChars(leftData, _Ptr, leftSize) == 0;
    }

    /// <summary>
    /// Compares count characters as unsigned 16-bit values and returns -1 or 1 at the first
    /// difference, or 0 when all of them match or count is 0.
    /// </summary>
    internal static int compareChars(char* _First1, char* _First2, uint _Count)
    {
        char* ptr = _First1;
        char* secondChar = _First2;
        int result = 0;
        while (_Count > 0)
        {
            if (*(ushort*)ptr != *(ushort*)secondChar)
            {
                return (*(ushort*)ptr < *(ushort*)secondChar) ? -1 : 1;
            }
            ptr++;
            secondChar++;
            _Count--;
        }
        return result;
    }

    /// <summary>
    /// Closes the ODBC connection held in the handle 36 bytes in, if it is open. Errors do not
    /// propagate: the message, tagged with the method name and with any inner exception message, is
    /// written to the wide string 12 bytes in.
    /// </summary>
    internal static void closeOdbcConnection(mFoX.DatabaseODBC* database)
    {
        try
        {
            OdbcConnectionRoot* connection = (OdbcConnectionRoot*)((byte*)database + 36);
            if (getOdbcConnection(connection).State == ConnectionState.Open)
            {
                getOdbcConnection(connection).Close();
            }
        }
        catch (Exception ex)
        {
            if (ex.InnerException != null)
            {
                toNativeString(ex.Message + " [DatabaseODBC::CloseConnection] (Inner exception: " + ex.InnerException.Message + ")", (std.wstring*)((byte*)database + 12));
            }
            else
            {
                toNativeString(ex.Message + " [DatabaseODBC::CloseConnection]", (std.wstring*)((byte*)database + 12));
            }
        }
    }

    /// <summary>
    /// Looks the table name up in the schema collection named by SCHEMA with a DataTable filter,
    /// doubling single quotes so the name stays inside the filter literal. DataTable.Select
    /// compares without regard to case by default, so when more than one row matches, the search is
    /// repeated case-sensitively. Exactly one match counts as existing. Example: Orders and ORDERS
    /// both match orders, and the repeat keeps only a row whose case matches exactly.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool odbcTableExists(mFoX.DatabaseODBC* database, string SCHEMA, string tableName)
    {
        bool result = false;
        // The root is reached by pointer arithmetic on the root type, nine roots past database.
        DataTable dataTable = getOdbcConnection((OdbcConnectionRoot*)database + 9).GetSchema(SCHEMA);
        string filter = "TABLE_NAME = '" + tableName.Replace("'", "''") + "'";
        DataRow[] array = dataTable.Select(filter);
        if (array.Length > 1)
        {
            dataTable.CaseSensitive = true;
            array = dataTable.Select(filter);
        }
        result = array.Length == 1;
        if (dataTable != null)
        {
            dataTable.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Works out the family from the upper-cased driver name, in this order: ORA or ORCL give
    /// ORACLE, MY or PSQL give MYSQL, and everything else gives SQLSERVER. A name containing both
    /// ORA and MY is reported as ORACLE because that test runs first.
    /// </summary>
    internal static mFoX.eSQLFamily getOdbcSqlFamily(mFoX.DatabaseODBC* database)
    {
        OdbcConnectionRoot* connection = (OdbcConnectionRoot*)((byte*)database + 36);
        if (getOdbcConnection(connection).Driver.ToUpper().Contains("ORA"))
        {
            return mFoX.eSQLFamily.ORACLE;
        }
        if (getOdbcConnection(connection).Driver.ToUpper().Contains("ORCL"))
        {
            return mFoX.eSQLFamily.ORACLE;
        }
        if (getOdbcConnection(connection).Driver.ToUpper().Contains("MY"))
        {
            return mFoX.eSQLFamily.MYSQL;
        }
        if (getOdbcConnection(connection).Driver.ToUpper().Contains("PSQL"))
        {
            return mFoX.eSQLFamily.MYSQL;
        }
        return mFoX.eSQLFamily.SQLSERVER;
    }

    /// <summary>
    /// ODBC uses positional placeholders, so every parameter becomes ? whatever its id, and
    /// parameter values must follow the order of the placeholders in the statement.
    /// </summary>
    internal static string getOdbcParameterName(mFoX.DatabaseODBC* database, string id)
    {
        return "?";
    }

    /// <summary>
    /// Requests the Columns collection with only the third restriction set, to the table name. A
    /// dotted name drops everything up to the first dot, unless it ends in .txt or .csv, where the
    /// dot belongs to a file name. Examples: dbo.Orders gives Orders, data.csv stays data.csv, and
    /// a.b.c gives b.c.
    /// </summary>
    internal static DataTable getOdbcColumnSchema(mFoX.DatabaseODBC* database, string tableName)
    {
        string[] restrictionValues = new string[3];
        if (tableName.Contains(".") && !tableName.EndsWith(".txt") && !tableName.EndsWith(".csv"))
        {
            int num = tableName.IndexOf(".");
            restrictionValues[2] = tableName.Substring(num + 1);
        }
        else
        {
            restrictionValues[2] = tableName;
        }
        return getOdbcConnection((OdbcConnectionRoot*)database + 9).GetSchema("Columns", restrictionValues);
    }

    /// <summary>
    /// DataRow arrays use the same handle root pattern as the connections and strings.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static DataRow[] getRows(DataRowsRoot* root)
    {
        return (DataRow[])((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static DataRowsRoot* setRows(DataRowsRoot* root, DataRow[] rows)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)root);
        handle.Target = rows;
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void freeRowsHandle(DataRowsRoot* root)
    {
        ((GCHandle)(IntPtr)(*(int*)root)).Free();
        *(int*)root = 0;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static DataRowsRoot* allocRowsHandle(DataRowsRoot* root)
    {
        *(int*)root = (int)(IntPtr)GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// getOdbcConnection and readOdbcConnection are identical reads of the handle target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static OdbcConnection getOdbcConnection(OdbcConnectionRoot* root)
    {
        return (OdbcConnection)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static OdbcConnection readOdbcConnection(OdbcConnectionRoot* root)
    {
        return (OdbcConnection)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// Same as closeOdbcConnection for the SQL Server connection; errors again go to the string 12
    /// bytes in, tagged with this method's name.
    /// </summary>
    internal static void closeSqlConnection(mFoX.DatabaseSQL* database)
    {
        try
        {
            SqlConnectionRoot* connection = (SqlConnectionRoot*)((byte*)database + 36);
            if (getSqlConnection(connection).State == ConnectionState.Open)
            {
                getSqlConnection(connection).Close();
            }
        }
        catch (Exception ex)
        {
            if (ex.InnerException != null)
            {
                toNativeString(ex.Message + " [DatabaseSQL::CloseConnection] (Inner exception: " + ex.InnerException.Message + ")", (std.wstring*)((byte*)database + 12));
            }
            else
            {
                toNativeString(ex.Message + " [DatabaseSQL::CloseConnection]", (std.wstring*)((byte*)database + 12));
            }
        }
    }

    internal static string getSqlParameterName(mFoX.DatabaseSQL* database, string id)
    {
        return "@" + id;
    }

    /// <summary>
    /// Unlike the ODBC version, any dotted name is cut after its first dot with no file-extension
    /// exception: dbo.Orders gives Orders.
    /// </summary>
    internal static DataTable getSqlColumnSchema(mFoX.DatabaseSQL* database, string tableName)
    {
        string[] restrictionValues = new string[3];
        if (tableName.Contains("."))
        {
            int num = tableName.IndexOf(".");
            restrictionValues[2] = tableName.Substring(num + 1);
        }
        else
        {
            restrictionValues[2] = tableName;
        }
        return getSqlConnection((SqlConnectionRoot*)database + 9).GetSchema("Columns", restrictionValues);
    }

    /// <summary>
    /// getSqlConnection and readSqlConnection are identical reads of the handle target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static SqlConnection getSqlConnection(SqlConnectionRoot* root)
    {
        return (SqlConnection)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static SqlConnection readSqlConnection(SqlConnectionRoot* root)
    {
        return (SqlConnection)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// Same as closeOdbcConnection for the Oracle connection, with errors written to the string 12
    /// bytes in.
    /// </summary>
    internal static void closeOracleConnection(mFoX.DatabaseORA* database)
    {
        try
        {
            OracleConnectionRoot* connection = (OracleConnectionRoot*)((byte*)database + 36);
            if (getOracleConnection(connection).State == ConnectionState.Open)
            {
                getOracleConnection(connection).Close();
            }
        }
        catch (Exception ex)
        {
            if (ex.InnerException != null)
            {
                toNativeString(ex.Message + " [DatabaseORA::CloseConnection] (Inner exception: " + ex.InnerException.Message + ")", (std.wstring*)((byte*)database + 12));
            }
            else
            {
                toNativeString(ex.Message + " [DatabaseORA::CloseConnection]", (std.wstring*)((byte*)database + 12));
            }
        }
    }

    /// <summary>
    /// Runs sql on the Oracle connection and returns the filled table. The adapter opens a closed
    /// connection for the fill and closes it again afterwards, and leaves an already open one open.
    /// </summary>
    internal static DataTable queryOracle(mFoX.DatabaseORA* database, string sql)
    {
        DataTable result = new DataTable();
        OracleCommand selectCommand = new OracleCommand(sql);
        selectCommand.Connection = readOracleConnection((OracleConnectionRoot*)database + 9);
        new OracleDataAdapter(selectCommand).Fill(result);
        return result;
    }

    /// <summary>
    /// Checks a table in the schema collection SCHEMA by filtering column FILTER for the name
    /// case-sensitively, and needs exactly one row. A dotted name is split as owner.table with
    /// double quotes removed, and the owner is passed as the first restriction. Example: "HR"."EMP"
    /// is looked up as table EMP restricted to owner HR. Parts after a second dot are ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool oracleTableExists(mFoX.DatabaseORA* database, string SCHEMA, string FILTER, string tableName)
    {
        string[] restrictionValues;
        string text;
        DataTable dataTable;
        if (!tableName.Contains("."))
        {
            text = FILTER + " = '" + tableName.Replace("'", "''") + "' ";
            dataTable = getOracleConnection((OracleConnectionRoot*)database + 9).GetSchema(SCHEMA);
        }
        else
        {
            string schemaName = tableName.Split('.')[0].Replace("\"", "");
            string bareTableName = tableName.Split('.')[1].Replace("\"", "");
            text = FILTER + " = '" + bareTableName.Replace("'", "''") + "' ";
            restrictionValues = new string[1] { schemaName };
            dataTable = getOracleConnection((OracleConnectionRoot*)database + 9).GetSchema(SCHEMA, restrictionValues);
        }
        // Case-sensitive from the start, unlike odbcTableExists, which only retries that way after
        // finding more than one match.
        dataTable.CaseSensitive = true;
        DataRow[] array = dataTable.Select(text);
        return array.Length == 1;
    }

    /// <summary>
    /// Oracle parameters are named with a colon prefix: Name becomes :Name.
    /// </summary>
    internal static string getOracleParameterName(mFoX.DatabaseORA* database, string id)
    {
        return ":" + id;
    }

    [System.Security.SecuritySafeCritical]
    internal static OracleConnection getOracleConnection(OracleConnectionRoot* root)
    {
        return (OracleConnection)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static OracleConnection readOracleConnection(OracleConnectionRoot* root)
    {
        return (OracleConnection)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// The table destructors for SQL Server, ODBC and Oracle all forward to destroyTableBase.
    /// </summary>
    internal static void destroySqlTable(mFoX.DatabaseTableSQL* table)
    {
        destroyTableBase((mFoX.DatabaseTableBase*)table);
    }

    /// <summary>
    /// Same growth rule as calculateVectorGrowth, applied to 4-byte column pointers: capacity 8
    /// becomes 12, and newSize wins whenever it is larger.
    /// </summary>
    internal static uint calculateColumnGrowth(std.column_vector* vector, uint newSize)
    {
        uint num = (uint)((int)(*((uint*)vector + 2) - *(uint*)vector) >> 2);
        uint growth = num >> 1;
        if (num > 1073741823 - growth)
        {
            return newSize;
        }
        growth += num;
        return Math.Max(growth, newSize);
    }

    /// <summary>
    /// Moves a pointer range through moveColumnsWith, using the vector itself as the allocator.
    /// </summary>
    internal static void moveColumnRange(std.column_vector* vector, mFoX.TableColumn** _First, mFoX.TableColumn** _Last, mFoX.TableColumn** _Dest)
    {
        moveColumnsWith(_First, _Last, _Dest, (std.column_allocator*)vector);
    }

    internal static mFoX.TableColumn** moveColumnsWith(mFoX.TableColumn** _First, mFoX.TableColumn** _Last, mFoX.TableColumn** _Dest, std.column_allocator* allocator)
    {
        uint num = (uint)((int)_Last - (nint)_First);
        memmove(_Dest, _First, num);
        return (mFoX.TableColumn**)((int)num + (nint)_Dest);
    }

    internal static void destroyOdbcTable(mFoX.DatabaseTableODBC* table)
    {
        destroyTableBase((mFoX.DatabaseTableBase*)table);
    }

    internal static void destroyOracleTable(mFoX.DatabaseTableORA* table)
    {
        destroyTableBase((mFoX.DatabaseTableBase*)table);
    }

    [System.Security.SecuritySafeCritical]
    internal static string readHandleString(StringRoot* root)
    {
        return (string)((GCHandle)(IntPtr)(*(int*)root)).Target;
    }

    /// <summary>
    /// Reports a failure that happened while cleaning up after an earlier load failure, keeping
    /// both exceptions.
    /// </summary>
    internal static void throwNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void throwModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void throwModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Registers handler with the module uninitializer; registerUnloadHandler uses it for
    /// onDomainUnload.
    /// </summary>
    internal static void addUninitializeHandler(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Builds a Guid from a native GUID read in place: a 32-bit field, two 16-bit fields at offsets
    /// 4 and 6, and eight single bytes at offsets 8 to 15.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static Guid toManagedGuid(_GUID* guid)
    {
        return new Guid(*(uint*)guid, *((ushort*)guid + 2), *((ushort*)guid + 3), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
    }

    /// <summary>
    /// True only when the recorded native entry reason is above 1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        return __scrt_native_dllmain_reason > 1;
    }

    [System.Security.SecuritySafeCritical]
    internal static int keepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when per-process work exists and is not done yet. Otherwise it is true only if native
    /// work exists, is not done, and native startup is still uninitialized; every other case gives
    /// false.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isInitializationRequired()
    {
        if (!(hasPerProcess() && !perProcessInitialized))
        {
            if (hasNative() && !nativeInitialized)
            {
                return __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reports whether the default domain has been entered.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool readStartupFlag()
    {
        return defaultDomainEntered;
    }

    /// <summary>
    /// Each reset method puts one startup marker back to its initial value: 0, false or NotStarted.
    /// </summary>
    internal static void resetInitializedFlag()
    {
        initializedFlag = 0;
    }

    internal static void resetUninitializedFlag()
    {
        uninitializedFlag = 0;
    }

    internal static void resetDefaultDomainFlag()
    {
        defaultDomainFlag = false;
    }

    internal static void resetAppDomainProgress()
    {
        appDomainProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void resetProcessProgress()
    {
        processProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void resetVtableProgress()
    {
        vtableProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void resetNativeProgress()
    {
        nativeProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    /// <summary>
    /// Stores the failure message before entering the default domain, so that if entering throws,
    /// initializeLanguageSupport reports this message in its ModuleLoadException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static void initializeDefaultDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        setHandleString((StringRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        enterDefaultDomain();
    }

    /// <summary>
    /// Updates the failure message the same way before registering onDomainUnload with the
    /// uninitializer.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void registerUnloadHandler(CrtImplementationDetails.LanguageSupport* support)
    {
        setHandleString((StringRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
        addUninitializeHandler(onDomainUnload);
    }

    /// <summary>
    /// Runs the per-domain exit callbacks; onDomainUnload and cleanupAfterFailure both call it.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void callAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callbacks and clears the per-process flag. The native runtime is shut down
    /// with _cexit only when nativeInitializedByConstructor shows this module started it, after
    /// which the startup state goes back to uninitialized. nativeInitialized is cleared either way,
    /// and the return value is always 0.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static int exitCallback(void* cookie)
    {
        _exit_callback();
        perProcessInitialized = false;
        if (nativeInitializedByConstructor)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            nativeInitializedByConstructor = false;
        }
        nativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// Runs only after initialization, and Interlocked.Exchange on uninitializedFlag lets just the
    /// first call through. It decrements the domain count, runs the exit callbacks, and tears down
    /// the default domain when the count reaches 0. Example: with two domains loaded, an unload
    /// brings the count to 1 and skips that teardown.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void onDomainUnload(object sender, EventArgs e)
    {
        if (initializedFlag != 0)
        {
            if (Interlocked.Exchange(ref uninitializedFlag, 1) == 0)
            {
                int num = Interlocked.Decrement(ref domainCount);
                callAppExitCallback();
                if (num == 0)
                {
                    uninitializeDefaultDomain();
                }
            }
        }
    }

    /// <summary>
    /// Undoes the domain-count increment after a failed initialization, with the same exit steps as
    /// onDomainUnload. An exception during this cleanup is wrapped, together with the original one,
    /// in a nested module-load exception.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void cleanupAfterFailure(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        try
        {
            int num = Interlocked.Decrement(ref domainCount);
            callAppExitCallback();
            if (num == 0)
            {
                uninitializeDefaultDomain();
            }
        }
        catch (Exception ex)
        {
            throwNestedModuleLoadException(innerException, ex);
        }
    }

    /// <summary>
    /// The first word of the support object is a string handle holding the current failure message.
    /// It is allocated here and freed in destroyLanguageSupport.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static CrtImplementationDetails.LanguageSupport* constructLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        allocStringHandle((StringRoot*)support);
        return support;
    }

    [System.Security.SecurityCritical]
    internal static void destroyLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        freeStringHandle((StringRoot*)support);
    }

    /// <summary>
    /// Initializes the module for this domain. The domain count is incremented in the finally of an
    /// empty try inside a constrained region, so the increment and flag cannot be separated by an
    /// asynchronous abort. flag then tells the catch whether cleanupAfterFailure must undo that
    /// increment. Any failure becomes a ModuleLoadException carrying the last message stored in the
    /// support handle, which each stage overwrites before it runs.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void initializeLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            setHandleString((StringRoot*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref domainCount);
                flag = true;
            }
            initializeModule(support);
        }
        catch (Exception ex)
        {
            if (flag)
            {
                cleanupAfterFailure(support, ex);
            }
            throwModuleLoadException(getHandleString((StringRoot*)support), ex);
        }
    }

    /// <summary>
    /// Returns the lock's GCHandle boxed as ValueType, or null when lockHandle is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ValueType getLockHandle()
    {
        if (lockHandle != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(lockHandle));
        }
        return null;
    }

    /// <summary>
    /// Clears lockHandle before storeLockObject records the new object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void setLockObject(object value)
    {
        lockHandle = null;
        storeLockObject(value);
    }

    /// <summary>
    /// A lock exists exactly when getLockObject returns a non-null object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hasLockObject()
    {
        return getLockObject() != null;
    }

    /// <summary>
    /// Creates the lock object on the first reference and restarts the count, then counts this
    /// reference. Example: the first call gives count 1 and a second gives 2, and two
    /// releaseLockReference calls bring it back to 0 and free the handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void addLockReference()
    {
        if (!hasLockObject())
        {
            setLockObject(new object());
            lockRefCount = 0;
        }
        lockRefCount++;
    }

    /// <summary>
    /// Calls must pair one to one with addLockReference, because the handle is freed as soon as the
    /// count reaches 0.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void releaseLockReference()
    {
        lockRefCount--;
        if (lockRefCount == 0)
        {
            freeLockHandle();
        }
    }

    /// <summary>
    /// Monitor calls on the shared lock object; they need a lock object to exist, which
    /// tryEnterLock and tryExitLock check first.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void enterLock()
    {
        Monitor.Enter(getLockObject());
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void exitLock()
    {
        Monitor.Exit(getLockObject());
    }

    /// <summary>
    /// Enters the monitor only when a lock object exists and reports whether it did; tryExitLock
    /// below does the same for leaving.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool tryEnterLock()
    {
        bool result = false;
        if (hasLockObject())
        {
            enterLock();
            result = true;
        }
        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool tryExitLock()
    {
        bool result = false;
        if (hasLockObject())
        {
            exitLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Takes a reference and reports whether a lock object now exists. The exit-list initializers
    /// allocate their lists only when this is true.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool initializeLock()
    {
        addLockReference();
        return hasLockObject();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void uninitializeLock()
    {
        releaseLockReference();
    }

    /// <summary>
    /// Appends func to an exit list whose begin and end pointers are stored encoded and whose
    /// capacity is counted in 4-byte entries. The work is done under the module lock, and without a
    /// lock object nothing is added. Returns 0 once func is stored, and -1 for a null func, a
    /// missing lock or an allocation failure.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, void*** __ponexitend_e, void*** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        if (func == null)
        {
            return -1;
        }
        if (tryEnterLock())
        {
            try
            {
                // Pointers are decoded for use here and encoded again before they are stored back,
                // so the stored values are never plain addresses.
                void** begin = (void**)DecodePointer(*__ponexitbegin_e);
                void** end = (void**)DecodePointer(*__ponexitend_e);
                int usedBytes = (int)((byte*)end - (byte*)begin);
                // The list is full once the used entry count reaches the capacity. Example:
                // capacity 32 holding 32 entries, 128 bytes, is full.
                if (*__pexit_list_size - 1 < (uint)(usedBytes >> 2))
                {
                    try
                    {
                        // Growth adds min(capacity, 512) entries, which is min(capacity times 4,
                        // 2048) bytes: 32 entries grow to 64, and 1000 grow to 1512.
                        uint listBytes = *__pexit_list_size << 2;
                        uint extraBytes = 2048u;
                        if (listBytes < 2048)
                        {
                            extraBytes = listBytes;
                        }
                        IntPtr grownList = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(listBytes + extraBytes)));
                        // end is rebuilt from the saved byte offset because ReAllocHGlobal may
                        // move the block.
                        end = (void**)((byte*)grownList.ToPointer() + usedBytes);
                        begin = (void**)grownList.ToPointer();
                        uint listSize = *__pexit_list_size;
                        uint addend = ((512 >= listSize) ? listSize : 512u);
                        *__pexit_list_size = listSize + addend;
                    }
                    catch (OutOfMemoryException)
                    {
                        // If the larger growth runs out of memory, a smaller reallocation is tried
                        // before giving up.
                        IntPtr fallbackList = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size << 2) + 8));
                        end = (void**)((byte*)fallbackList.ToPointer() + ((byte*)end - (byte*)begin));
                        begin = (void**)fallbackList.ToPointer();
                        *__pexit_list_size = *__pexit_list_size + 4;
                    }
                }
                *end = (void*)func;
                end++;
                // registered marks success for the return value; it stays null if anything above
                // threw.
                registered = func;
                *__ponexitbegin_e = (void**)EncodePointer(begin);
                *__ponexitend_e = (void**)EncodePointer(end);
            }
            catch (OutOfMemoryException)
            {
            }
            finally
            {
                // Leaves the monitor on every path, including after an out-of-memory failure
                // swallowed by the catch above.
                tryExitLock();
            }
        }
        return (registered != null) ? 0 : (-1);
    }

    /// <summary>
    /// Creates the module exit list: 128 bytes, or 32 entries of 4 bytes, and empty because begin
    /// and end are equal, both stored encoded. Returns 1 only if the lock could be set up, and 0
    /// otherwise.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static int _initatexit_m()
    {
        int result = 0;
        if (initializeLock())
        {
            IntPtr exitList = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (void**)EncodePointer((void*)exitList);
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same steps for the per-domain list, but it returns 1 even when the lock is missing and no
    /// list was allocated.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        if (initializeLock())
        {
            IntPtr exitList = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (void**)EncodePointer((void*)exitList);
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// The module that contains the ThisModule type, whose handle resolveMethodPointer uses to
    /// resolve tokens.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static ModuleHandle getModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the value passed in as a metadata method token, resolves it in this module and
    /// returns the native entry pointer of that method. Only the low 32 bits of the pointer serve
    /// as the token.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static delegate*<void*> resolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = getModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
        return (delegate*<void*>)methodHandle.GetFunctionPointer().ToPointer();
    }
}
