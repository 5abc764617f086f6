using System;
using System.Runtime.InteropServices;

// Plays the module's native caller: FoxProject.14.Example <configuration-set folder> <set name> <ODBC connection string>
// loads the set, sets a value and saves it, then initializes, asks and closes an ODBC FoX connection.
internal static unsafe class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: FoxProject.14.Example <configuration-set folder> <set name> <ODBC connection string>");
            return 2;
        }
        std.s* folder = newString(args[0]);
        std.s* setName = newString(args[1]);
        FoX.ConfigurationSetAdapter* adapter = (FoX.ConfigurationSetAdapter*)Marshal.AllocHGlobal(28);
        Module1.initializeEmptyString((std.s*)((byte*)adapter + 4));
        Module1.copyStringFrom((std.s*)((byte*)adapter + 4), setName);
        Module1.managedLoad(Module1.managedCreate(), folder, setName);
        Module1.adapterSetSettingValue(adapter, newString("Example"), newString("Connection"), newString("Started"), newString(DateTime.Now.ToString("s")));
        Module1.adapterSave(adapter);
        Console.WriteLine("saved " + System.IO.Path.Combine(args[0], args[1] + ".xml"));

        FoX.Connection* connection = (FoX.Connection*)Marshal.AllocHGlobal(80);
        for (int offset = 0; offset < 80; offset++)
        {
            ((byte*)connection)[offset] = 0;
        }
        Module1.initializeEmptyString((std.s*)((byte*)connection + 16));
        Module1.initializeEmptyString((std.s*)((byte*)connection + 40));
        Module1.apk("Example", (std.s*)((byte*)connection + 16));
        Module1.apk(args[2], (std.s*)((byte*)connection + 40));
        *(FoX.eConnectionType*)((byte*)connection + 64) = FoX.eConnectionType.eODBC;
        Module1.initializeConnection(connection);
        mFoX.DatabaseBase* database = *(mFoX.DatabaseBase**)((byte*)Module1.getDatabaseWrapper(connection) + 8);
        Console.WriteLine("state: " + Module1.getInitializationState(connection));
        Console.WriteLine("open: " + Module1.isDatabaseOpen(database));
        if (Module1.isDatabaseOpen(database))
        {
            Console.WriteLine("SQL family: " + Module1.getOdbcSqlFamily((mFoX.DatabaseODBC*)database));
        }
        Console.WriteLine("error: " + Module1.toManagedString((std.s*)((byte*)database + 12)));
        Module1.closeConnection(connection);
        Console.WriteLine("open after close: " + Module1.isDatabaseOpen(database));
        Module1.adapterClose(adapter);
        return 0;
    }

    private static std.s* newString(string value)
    {
        std.s* text = (std.s*)Marshal.AllocHGlobal(24);
        Module1.initializeEmptyString(text);
        Module1.apk(value, text);
        return text;
    }
}
