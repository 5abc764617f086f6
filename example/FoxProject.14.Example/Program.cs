using System;
using System.Runtime.InteropServices;

// Plays the module's native caller: FoxProject.14.Example <configuration-set folder> <set name> <ODBC connection string>
// [<query with ? placeholders> [<parameter value>...]] loads the set, sets a value and saves it, then initializes, asks
// and closes an ODBC FoX connection; given a query, it runs it through a table wrapper over that connection.
internal static unsafe class Program
{
    private static int Main(string[] args)
    {
        // Three arguments are required (folder, set name, connection string); anything shorter
        // prints the usage and exits with code 2.
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: FoxProject.14.Example <configuration-set folder> <set name> <ODBC connection string> [<query> [<parameter value>...]]");
            return 2;
        }
        std.wstring* folder = newString(args[0]);
        std.wstring* setName = newString(args[1]);
        // AllocHGlobal leaves the 28 bytes uninitialized, so the name string at +4 has to be made
        // an empty wstring before the set name is copied into it.
        FoX.ConfigurationSetAdapter* adapter = (FoX.ConfigurationSetAdapter*)Marshal.AllocHGlobal(28);
        Module1.initializeEmptyString((std.wstring*)((byte*)adapter + 4));
        Module1.copyStringFrom((std.wstring*)((byte*)adapter + 4), setName);
        Module1.managedLoad(Module1.managedCreate(), folder, setName);
        // The value is the local time in the sortable "s" format, which carries no time zone.
        Module1.adapterSetSettingValue(adapter, newString("Example"), newString("Connection"), newString("Started"), newString(DateTime.Now.ToString("s")));
        Module1.adapterSave(adapter);
        // The printed path is built here from the arguments; adapterSave does not report it.
        Console.WriteLine("saved " + System.IO.Path.Combine(args[0], args[1] + ".xml"));

        // The connection must start zeroed: ensureDatabaseWrapper builds a wrapper only while the
        // pointer at +72 is null, and a zero at +68 reads as NOT_INITIALIZED.
        FoX.Connection* connection = (FoX.Connection*)zeroed(80);
        newString("Example", (byte*)connection + 16);
        newString(args[2], (byte*)connection + 40);
        *(FoX.eConnectionType*)((byte*)connection + 64) = FoX.eConnectionType.eODBC;
        Module1.initializeConnection(connection);
        // The wrapper made by initializeConnection holds its database at +8.
        mFoX.DatabaseBase* database = *(mFoX.DatabaseBase**)((byte*)Module1.getDatabaseWrapper(connection) + 8);
        Console.WriteLine("state: " + Module1.getInitializationState(connection));
        Console.WriteLine("open: " + Module1.isDatabaseOpen(database));
        if (Module1.isDatabaseOpen(database))
        {
            Console.WriteLine("SQL family: " + Module1.getOdbcSqlFamily((mFoX.DatabaseODBC*)database));
            if (args.Length > 3)
            {
                runQuery(database, args);
            }
        }
        // The error text at +12 is printed whether or not opening succeeded; it may be empty.
        Console.WriteLine("error: " + Module1.toManagedString((std.wstring*)((byte*)database + 12)));
        Module1.closeConnection(connection);
        Console.WriteLine("open after close: " + Module1.isDatabaseOpen(database));
        Module1.adapterClose(adapter);
        return 0;
    }

    // Runs the query args[3], its parameters p1, p2, ... the values after it as text, through a table wrapper over the
    // database (the table's database at +4, the wrapper's table at +8), and prints each row of the record set as name=value pairs.
    private static void runQuery(mFoX.DatabaseBase* database, string[] args)
    {
        string text = args[3];
        int count = args.Length - 4;
        // Zeroed so the table's open flag at +40 and its column vector at +44 start empty; only
        // the database pointer at +4 is filled in.
        mFoX.DatabaseTableBase* table = (mFoX.DatabaseTableBase*)zeroed(56);
        *(mFoX.DatabaseBase**)((byte*)table + 4) = database;
        mFoX.DatabaseTableWrapper* wrapper = (mFoX.DatabaseTableWrapper*)zeroed(16);
        *(mFoX.DatabaseTableBase**)((byte*)wrapper + 8) = table;

        // the native half's query: text +0, select +24, parameter count +28, parameters +32
        // (56 bytes each: name +0, value +24, field type +48)
        byte* query = (byte*)zeroed(40);
        byte* parameters = (byte*)zeroed(56 * count);
        // Only text that starts with SELECT, ignoring leading blanks and case, is read as a record
        // set; e.g. "  select 1" counts, while anything else runs as a non-query and prints "query
        // ran".
        bool select = text.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase);
        newString(text, query);
        *(int*)(query + 24) = select ? 1 : 0;
        *(int*)(query + 28) = count;
        *(byte**)(query + 32) = parameters;
        for (int index = 0; index < count; index++)
        {
            // Parameters are named p1, p2, ... in argument order, each in its own 56-byte slot;
            // the second value's slot starts at byte 56.
            newString("p" + (index + 1), parameters + 56 * index);
            newString(args[4 + index], parameters + 56 * index + 24);
            *(FoX.SQLTableField.eSQLFieldType*)(parameters + 56 * index + 48) = FoX.SQLTableField.eSQLFieldType.eSQLString;
        }

        // the record set: row count +0, rows +8; a row: column count +0, columns +8; a column: name +0, value +24
        byte* recordSet = (byte*)zeroed(16);
        // The record set is zeroed first, so its row count stays 0 when the query adds no rows.
        Module1.executeTableQuery(wrapper, (FoX.SQLQuery*)query, (FoX.SQLRecordSet*)recordSet);
        Console.WriteLine(select ? "rows: " + *(int*)recordSet : "query ran");
        for (int row = 0; row < *(int*)recordSet; row++)
        {
            byte* columns = (*(byte***)(recordSet + 8))[row];
            string[] pairs = new string[*(int*)columns];
            for (int column = 0; column < pairs.Length; column++)
            {
                byte* item = (*(byte***)(columns + 8))[column];
                pairs[column] = Module1.toManagedString((std.wstring*)item) + "=" + Module1.toManagedString((std.wstring*)(item + 24));
            }
            Console.WriteLine(string.Join(" ", pairs));
        }
    }

    /// <summary>
    /// With no place given, a zeroed 24-byte block is allocated for the wstring; otherwise it is
    /// built in place, e.g. inside the connection or a parameter slot.
    /// </summary>
    private static std.wstring* newString(string value, void* place = null)
    {
        std.wstring* text = (std.wstring*)(place != null ? place : zeroed(24));
        Module1.initializeEmptyString(text);
        Module1.toNativeString(value, text);
        return text;
    }

    private static void* zeroed(int size)
    {
        byte* memory = (byte*)Marshal.AllocHGlobal(size);
        for (int offset = 0; offset < size; offset++)
        {
            memory[offset] = 0;
        }
        return memory;
    }
}
