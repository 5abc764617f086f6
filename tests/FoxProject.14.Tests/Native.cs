using System;
using System.Data.Odbc;
using System.Runtime.InteropServices;

// Native objects as the module's native half hands them over, and the test database's ODBC connection string.
internal static unsafe class Native
{
    /// <summary>
    /// The FOXPROJECT_ODBC variable overrides the default test database.
    /// </summary>
    internal static readonly string OdbcConnectionString = Environment.GetEnvironmentVariable("FOXPROJECT_ODBC")
        ?? "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=foxproject;Uid=foxproject;Pwd=foxproject;";

    // A std::wstring holding value, made in place or, with no place, in new memory.
    internal static std.wstring* String(string value, void* place = null)
    {
        // A string takes 24 bytes, the slot size used in every layout here.
        std.wstring* text = (std.wstring*)(place != null ? place : Zeroed(24));
        // The zeroed bytes are made into a valid empty string first, so toNativeString assigns
        // into a real string.
        Module1.initializeEmptyString(text);
        Module1.toNativeString(value, text);
        return text;
    }

    // The native half's query (stand-in layout): text +0, select +24, parameter count +28, parameters +32
    // (56 bytes each: name +0, value +24, field type +48).
    internal static FoX.SQLQuery* Query(string text, bool select, params (string name, string value, FoX.SQLTableField.eSQLFieldType type)[] parameters)
    {
        byte* query = (byte*)Zeroed(40);
        byte* items = (byte*)Zeroed(56 * parameters.Length);
        String(text, query);
        *(int*)(query + 24) = select ? 1 : 0;
        *(int*)(query + 28) = parameters.Length;
        *(byte**)(query + 32) = items;
        foreach (var parameter in parameters)
        {
            // Each parameter takes 56 bytes, so the second starts at +56 and the third at +112.
            String(parameter.name, items);
            String(parameter.value, items + 24);
            *(FoX.SQLTableField.eSQLFieldType*)(items + 48) = parameter.type;
            items += 56;
        }
        return (FoX.SQLQuery*)query;
    }

    // The record set's rows as "name=value ..." (row count +0, rows +8; a row: column count +0, columns +8;
    // a column: name +0, value +24).
    internal static string[] Rows(FoX.SQLRecordSet* recordSet)
    {
        // The first int is the row count. Each row's pointer array is found through +8.
        string[] rows = new string[*(int*)recordSet];
        for (int row = 0; row < rows.Length; row++)
        {
            byte* columns = (*(byte***)((byte*)recordSet + 8))[row];
            string[] pairs = new string[*(int*)columns];
            for (int column = 0; column < pairs.Length; column++)
            {
                byte* item = (*(byte***)(columns + 8))[column];
                pairs[column] = Module1.toManagedString((std.wstring*)item) + "=" + Module1.toManagedString((std.wstring*)(item + 24));
            }
            rows[row] = string.Join(" ", pairs);
        }
        return rows;
    }

    internal static FoX.Connection* Connection(FoX.eConnectionType type, string connectionString)
    {
        // The connection takes 80 bytes: name string at +16, connection string at +40, type at
        // +64.
        FoX.Connection* connection = (FoX.Connection*)Zeroed(80);
        String(type.ToString(), (byte*)connection + 16);
        String(connectionString, (byte*)connection + 40);
        *(FoX.eConnectionType*)((byte*)connection + 64) = type;
        return connection;
    }

    // Runs SQL on the test database directly, to set up its tables.
    internal static void Execute(string sql)
    {
        using (OdbcConnection odbc = new OdbcConnection(OdbcConnectionString))
        {
            odbc.Open();
            new OdbcCommand(sql, odbc).ExecuteNonQuery();
        }
    }

    internal static mFoX.DatabaseBase* Database(FoX.Connection* connection)
    {
        // The wrapper holds its database pointer at +8.
        return *(mFoX.DatabaseBase**)((byte*)Module1.getDatabaseWrapper(connection) + 8);
    }

    internal static void* Zeroed(int size)
    {
        // AllocHGlobal does not clear memory. Fields left unset must read as zero or null, so
        // every byte is cleared here.
        byte* memory = (byte*)Marshal.AllocHGlobal(size);
        for (int offset = 0; offset < size; offset++)
        {
            memory[offset] = 0;
        }
        return memory;
    }
}
