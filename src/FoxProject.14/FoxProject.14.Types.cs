/*
 * Declares what Module1 and the example program point at: fieldless value types whose Size covers
 * the offsets read through them, and enums whose numeric values the code relies on. It also
 * declares the exceptions for a failed module load and the object that runs cleanup handlers at
 * unload. Every read inside these structs goes by hand through byte or int pointers. So a Size
 * only reserves room when one is allocated in managed code, and the offsets in the comments are
 * the ones the code uses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The types Module1 names. The native ones are the module's C++ objects, seen from the managed half
// only through pointers: each is a value type of the size that its byte offsets need.

namespace std
{
    // std::wstring: chars inline while capacity < 8, else a char* at +0; size +16, capacity +20
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct wstring { }

    // std::string: the same with 16 chars inline
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct @string { }

    // std::vector<std::wstring>: first, last, end as uint at +0, +4, +8
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct wstring_vector { }

    // std::vector<mFoX::TableColumn*>: first, last, end as uint at +0, +4, +8
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct column_vector { }

    /// <summary>
    /// Having no fields and no Size, each is one byte in managed terms and serves only as a pointer
    /// type. Reads inside one, as tidyStringBuffer does at +56 and +60 of a stringbuf, depend on
    /// the memory behind the pointer, not on this declaration.
    /// </summary>
    internal struct string_alloc { }
    internal struct vector_alloc { }
    internal struct string_val { internal struct _Bxty { } }
    internal struct wstring_val { internal struct _Bxty { } }
    internal struct wstring_allocator { }
    internal struct wchar_allocator { }
    internal struct column_allocator { }
    internal struct stringstream { }
    internal struct stringbuf { }
    internal struct ios_base { }
    internal struct iostream { }
    internal struct ostream { }
    internal struct streambuf { }
    internal struct ios { }
}

namespace msclr.interop.details
{
    internal struct context_node { }
}

namespace ATL
{
    internal struct CAtlComModule { }
}

namespace a
{
    internal struct ba { }
}

namespace CrtImplementationDetails
{
    /// <summary>
    /// initializeModule moves processProgress and appDomainProgress from Started to Finished around
    /// each stage; NotStarted is the zero value.
    /// </summary>
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    // gcroot<System::String^>: the error text of a failed start
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct LanguageSupport { }

    internal class ThisModule { }

    /// <summary>
    /// Carries a start-up failure text; the second constructor also keeps the exception that caused
    /// it.
    /// </summary>
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message) { }

        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Keeps two exceptions: innerException through the base class and nestedException in
        /// NestedException.
        /// </summary>
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        internal Exception NestedException { get; }
    }

    // Calls the handlers it was given, last added first, once, when the domain unloads or the process exits.
    internal class ModuleUninitializer
    {
        /// <summary>
        /// The single instance, created when the class is first used; its constructor subscribes to
        /// the domain's events.
        /// </summary>
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        /// <summary>
        /// Stack order makes the last handler added run first.
        /// </summary>
        private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            // DomainUnload and ProcessExit reach the same method; the first event empties the
            // stack, so the second finds nothing and each handler runs once.
            AppDomain.CurrentDomain.DomainUnload += singletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += singletonDomainUnload;
        }

        internal void AddHandler(EventHandler handler)
        {
            // The lock keeps an add from interleaving with the unload walk.
            lock (handlers)
            {
                handlers.Push(handler);
            }
        }

        private void singletonDomainUnload(object source, EventArgs arguments)
        {
            lock (handlers)
            {
                while (handlers.Count > 0)
                {
                    // Each handler is popped before it runs, so a throwing one is not called
                    // again, while the handlers below it stay on the stack.
                    handlers.Pop()(source, arguments);
                }
            }
        }
    }
}

namespace FoX
{
    /// <summary>
    /// The order matters: ensureDatabaseWrapper casts a connection's type to mFoX.eConnectionType
    /// by value.
    /// </summary>
    internal enum eConnectionType
    {
        eSQL,
        eODBC,
        eORA
    }

    /// <summary>
    /// getInitializationState's result is printed by the example; NOT_INITIALIZED, the zero value,
    /// is what a zeroed connection holds at +68.
    /// </summary>
    internal enum eInitializationState
    {
        NOT_INITIALIZED,
        INITIALIZED_FAILED,
        INITIALIZED_SUCCESS
    }

    // name (std.wstring) +16, connection string (std.wstring) +40, eConnectionType +64, eInitializationState +68,
    // mFoX.DatabaseWrapper* +72
    [StructLayout(LayoutKind.Sequential, Size = 80)]
    internal struct Connection { }

    // gcroot<Kofax.ConfigSetManager.ConfigurationSetRuntimeManager^>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct ConfigurationSetManaged { }

    // the configuration set's name (std.wstring) at +4
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct ConfigurationSetAdapter { }

    internal struct SQLTableField
    {
        /// <summary>
        /// Stored at +48 of each 56-byte query parameter and handed by queryTable to
        /// convertFieldValue. Zeroed memory reads NOTDEF, so the example writes eSQLString (1) for
        /// every value.
        /// </summary>
        internal enum eSQLFieldType
        {
            NOTDEF,
            eSQLString,
            eSQLBoolean,
            eSQLByte,
            eSQLShort,
            eSQLInt,
            eSQLLong,
            eSQLFloat,
            eSQLDouble,
            eSQLDecimal,
            eSQLDateTime
        }
    }

    /// <summary>
    /// Pointer types only; queryTable reads a SQLQuery through getters and fills a SQLRecordSet
    /// through addRow.
    /// </summary>
    internal struct SQLQuery { }
    internal struct SQLRecordSet { }
    internal struct SQLRow { }
    internal struct SQLColumn { }
    /// <summary>
    /// Fieldless like the std types: each serves only as a pointer type.
    /// </summary>
    internal struct RefCounter { }
    internal struct XmlNode { }
    internal struct XmlProperty { }
    internal struct XmlTree { }
    internal struct Project { }
    internal struct WinOperationException { }
    internal struct StructuredException { }
    internal struct ProjectLocalizations { }
    internal struct ScriptVariables { }
    internal struct ValidationMethods { }
    internal struct ProjectStorage { }
    internal struct ExtractionOnlineLearningSettings { }
    internal struct Dictionaries { }
    internal struct StandardDocumentSeparation { }
    internal struct MatrixExceptions { }
    internal struct ClassificationOnlineLearningSettings { }
    internal struct Cache { }
    internal struct TableModels { }
    internal struct StructureMethods { }
    internal struct TrainableDocumentSeparation { }
    internal struct ProjectScripting { }
    internal struct EncryptedProject { }
    internal struct ProjectConsistenyChecker { }
    internal struct FolderDefs { }
    internal struct SeparationSettings { }
    internal struct Node { }
    internal struct Databases { }
    internal struct LocalizationSettings { }
    internal struct Composite { }
    internal struct Connections { }
    internal struct ProjectUpgrade { }
    internal struct OcrErrors { }
    internal struct DocSets { }
    internal struct ProjectNotifications { }
    internal struct ValidationSettings { }
    internal struct DocReviewSettings { }
    internal struct TableHeaderPacks { }
    internal struct WebSettings { }
    internal struct CountrySettings { }
    internal struct Classifiers { }
    internal struct ClassificationSettings { }
    internal struct ClassNodes { }
    internal struct ProjectProtection { }
    internal struct GlobalColumns { }
    internal struct ProjectWarnings { }
    internal struct FieldFormatters { }
}

namespace FoX.Representation
{
    internal struct RepTag { }
}

namespace mFoX
{
    /// <summary>
    /// Same values as FoX.eConnectionType: read at DatabaseBase +8, they pick the per-kind helpers
    /// and the kind name in openWrapperConnection (0 DatabaseSQL, 1 DatabaseODBC, 2 DatabaseORA).
    /// </summary>
    internal enum eConnectionType
    {
        eSQL,
        eODBC,
        eORA
    }

    /// <summary>
    /// getOdbcSqlFamily reports one of these for an open ODBC database.
    /// </summary>
    internal enum eSQLFamily
    {
        SQLSERVER,
        ORACLE,
        MYSQL
    }

    // mFoX.DatabaseBase* at +8
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct DatabaseWrapper { }

    // mFoX.DatabaseTableBase* at +8
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct DatabaseTableWrapper { }

    // connection string (StringRoot) +4, eConnectionType +8, last error text (std.wstring) +12, the kind's connection +36
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct DatabaseBase { }

    /// <summary>
    /// DatabaseSQL, DatabaseODBC and DatabaseORA share DatabaseBase's 40-byte size, so pointers are
    /// cast between them and the base; the type at +8 says which one a DatabaseBase is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct DatabaseSQL { }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct DatabaseODBC { }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct DatabaseORA { }

    // mFoX.DatabaseBase* +4, an int flag (open) +40, its column vector (std.column_vector) +44
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct DatabaseTableBase { }

    internal struct DatabaseTableSQL { }
    internal struct DatabaseTableODBC { }
    internal struct DatabaseTableORA { }
    internal struct TableColumn { }
}

// gcroot slots: the int of a GCHandle

// Kofax.ConfigSetManager.ConfigurationSetRuntimeManager
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct RuntimeManagerRoot { }

// System.String
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct StringRoot { }

// Oracle.ManagedDataAccess.Client.OracleConnection
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct OracleConnectionRoot { }

// System.Data.Odbc.OdbcConnection
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct OdbcConnectionRoot { }

// System.Data.SqlClient.SqlConnection
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SqlConnectionRoot { }

// System.Data.DataRow[]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct DataRowsRoot { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }

internal struct _s__ThrowInfo { }

internal struct __std_exception_data { }

internal struct _EXCEPTION_POINTERS { }

/// <summary>
/// The values of __scrt_current_native_startup_state; uninitialized, the zero value, is that
/// field's default.
/// </summary>
internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
