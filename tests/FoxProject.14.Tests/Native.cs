using System;
using System.Runtime.InteropServices;

// Native objects as the module's native half hands them over, and the test database's ODBC connection string.
internal static unsafe class Native
{
    internal static readonly string OdbcConnectionString = Environment.GetEnvironmentVariable("FOXPROJECT_ODBC")
        ?? "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=foxproject;Uid=foxproject;Pwd=foxproject;";

    internal static std.s* String(string value)
    {
        std.s* text = (std.s*)Zeroed(24);
        Module1.initializeEmptyString(text);
        Module1.apk(value, text);
        return text;
    }

    internal static FoX.Connection* Connection(FoX.eConnectionType type, string connectionString)
    {
        FoX.Connection* connection = (FoX.Connection*)Zeroed(80);
        Module1.initializeEmptyString((std.s*)((byte*)connection + 16));
        Module1.initializeEmptyString((std.s*)((byte*)connection + 40));
        Module1.apk(type.ToString(), (std.s*)((byte*)connection + 16));
        Module1.apk(connectionString, (std.s*)((byte*)connection + 40));
        *(FoX.eConnectionType*)((byte*)connection + 64) = type;
        return connection;
    }

    internal static mFoX.DatabaseBase* Database(FoX.Connection* connection)
    {
        return *(mFoX.DatabaseBase**)((byte*)Module1.getDatabaseWrapper(connection) + 8);
    }

    internal static void* Zeroed(int size)
    {
        byte* memory = (byte*)Marshal.AllocHGlobal(size);
        for (int offset = 0; offset < size; offset++)
        {
            memory[offset] = 0;
        }
        return memory;
    }
}
