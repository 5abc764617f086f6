/*
 * Builds and runs the database objects behind a FoX connection, one kind each for SQL Server, ODBC
 * and Oracle. Every kind gets a connection-string handle at +4, an empty error text at +12 and a
 * GCHandle to a new, unopened ADO.NET connection at +36. ensureDatabaseWrapper creates a
 * connection's wrapper and database once. openWrapperConnection then copies the stored connection
 * string into the DbConnection and opens it, writing any failure into the error text. Tables reach
 * their database through the pointer at +4, so checking, querying and closing a table all act on
 * that database's connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Oracle.ManagedDataAccess.Client;

// The databases of a FoX connection (SQL Server, ODBC, Oracle) and their tables.
internal unsafe partial class Module1
{
    internal static mFoX.DatabaseSQL* constructSqlDatabase(mFoX.DatabaseSQL* database)
    {
        allocStringHandle((StringRoot*)((byte*)database + 4));
        initializeEmptyString((std.wstring*)((byte*)database + 12));
        // Casting to SqlConnectionRoot* before adding 9 steps in 4-byte units, so the handle lands
        // at byte 36, the int slot 9 that getDatabaseConnection reads back.
        setSqlConnection(allocSqlConnectionHandle((SqlConnectionRoot*)database + 9), new SqlConnection());
        return database;
    }

    internal static mFoX.DatabaseODBC* constructOdbcDatabase(mFoX.DatabaseODBC* database)
    {
        allocStringHandle((StringRoot*)((byte*)database + 4));
        initializeEmptyString((std.wstring*)((byte*)database + 12));
        // The ODBC connection goes into the same +36 slot, created with no connection string; the
        // string is set only when it is opened.
        setOdbcConnection(allocOdbcConnectionHandle((OdbcConnectionRoot*)database + 9), new OdbcConnection());
        return database;
    }

    internal static mFoX.DatabaseORA* constructOracleDatabase(mFoX.DatabaseORA* database)
    {
        allocStringHandle((StringRoot*)((byte*)database + 4));
        initializeEmptyString((std.wstring*)((byte*)database + 12));
        setOracleConnection(allocOracleConnectionHandle((OracleConnectionRoot*)database + 9), new OracleConnection());
        return database;
    }

    internal static void ensureDatabaseWrapper(FoX.Connection* connection)
    {
        // Only the first call creates anything; later calls keep the wrapper already at +72,
        // whatever the connection string at +40 or the type at +64 hold by then.
        if (*(mFoX.DatabaseWrapper**)((byte*)connection + 72) == null)
        {
            // The 16-byte wrapper holds the database pointer at +8; createDatabase gets the
            // connection string at +40 and the type, cast by value between the two enums, which
            // share the order eSQL, eODBC, eORA.
            mFoX.DatabaseWrapper* wrapper = (mFoX.DatabaseWrapper*)@new(16u);
            *(mFoX.DatabaseBase**)((byte*)wrapper + 8) = createDatabase((std.wstring*)((byte*)connection + 40), (mFoX.eConnectionType)getConnectionType(connection));
            *(mFoX.DatabaseWrapper**)((byte*)connection + 72) = wrapper;
        }
    }

    // The connection of any kind (SqlConnection, OdbcConnection, OracleConnection) in the slot at +36.
    [System.Security.SecuritySafeCritical]
    internal static DbConnection getDatabaseConnection(mFoX.DatabaseBase* database)
    {
        // Int slot 9 is byte +36; the int is turned back into a GCHandle, whose Target is the
        // connection the construct methods stored.
        return (DbConnection)((GCHandle)(IntPtr)(*((int*)database + 9))).Target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool openWrapperConnection(mFoX.DatabaseWrapper* wrapper)
    {
        mFoX.DatabaseBase* database = *(mFoX.DatabaseBase**)((byte*)wrapper + 8);
        try
        {
            DbConnection connection = getDatabaseConnection(database);
            // The connection string is copied from the handle at +4 on every open, so whatever
            // that handle holds at this moment is used.
            connection.ConnectionString = getHandleString((StringRoot*)((byte*)database + 4));
            connection.Open();
            return true;
        }
        catch (Exception ex)
        {
            // The kind name is picked by the type at +8 (int slot 2): 0 gives DatabaseSQL, 1
            // DatabaseODBC, 2 DatabaseORA, so an ODBC failure reads "<message>
            // [DatabaseODBC::OpenConnection]".
            string kind = new string[] { "DatabaseSQL", "DatabaseODBC", "DatabaseORA" }[*((int*)database + 2)];
            // An inner exception's message is appended in parentheses; nothing is rethrown, so
            // false and the text at +12 are the only signs of failure.
            if (ex.InnerException != null)
            {
                toNativeString(ex.Message + " [" + kind + "::OpenConnection] (Inner exception: " + ex.InnerException.Message + ")", (std.wstring*)((byte*)database + 12));
            }
            else
            {
                toNativeString(ex.Message + " [" + kind + "::OpenConnection]", (std.wstring*)((byte*)database + 12));
            }
            return false;
        }
    }

    internal static void closeWrapperConnection(void* wrapper)
    {
        closeDatabaseConnection(*(mFoX.DatabaseBase**)((byte*)wrapper + 8));
    }

    internal static void closeDatabaseConnection(mFoX.DatabaseBase* database)
    {
        // A type outside the three cases closes nothing.
        switch (*(mFoX.eConnectionType*)((byte*)database + 8))
        {
            case mFoX.eConnectionType.eSQL:
                closeSqlConnection((mFoX.DatabaseSQL*)database);
                break;
            case mFoX.eConnectionType.eODBC:
                closeOdbcConnection((mFoX.DatabaseODBC*)database);
                break;
            case mFoX.eConnectionType.eORA:
                closeOracleConnection((mFoX.DatabaseORA*)database);
                break;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool getLastSystemError(std.wstring* errorMessage)
    {
        int error = Marshal.GetLastWin32Error();
        // Zero means no error was recorded: false is returned and errorMessage is left as it was.
        if (error == 0)
        {
            return false;
        }
        // A Win32Exception built from the code supplies the system's message text for it.
        toNativeString(new System.ComponentModel.Win32Exception(error).Message, errorMessage);
        return true;
    }

    internal static void closeTable(mFoX.DatabaseTableBase* table)
    {
        *((int*)table + 10) = 0;
        // The open flag at +40 is cleared first; then the database's own connection is closed, not
        // just this table's use of it.
        closeDatabaseConnection(*(mFoX.DatabaseBase**)((byte*)table + 4));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool checkTable(mFoX.DatabaseTableBase* table)
    {
        // A table counts as usable exactly when its database reports open.
        return isDatabaseOpen(*(mFoX.DatabaseBase**)((byte*)table + 4));
    }

    internal static void setTableDatabaseConnectionString(mFoX.DatabaseTableBase* table, std.wstring* connectionString)
    {
        setConnectionString(*(mFoX.DatabaseBase**)((byte*)table + 4), connectionString);
    }

    internal static void queryTable(mFoX.DatabaseTableBase* table, FoX.SQLQuery* query, FoX.SQLRecordSet* result)
    {
        mFoX.DatabaseBase* database = *(mFoX.DatabaseBase**)((byte*)table + 4);
        using DbCommand command = getDatabaseConnection(database).CreateCommand();
        // One local string receives each text a getter fills; destroyString after each read frees
        // its heap buffer before the next getter writes into it.
        std.wstring text;
        command.CommandText = toManagedString(getQueryText(query, &text));
        destroyString(&text);
        for (uint index = 0; index < (uint)getParameterCount(query); index++)
        {
            string id = toManagedString(getParameterName(query, &text, index));
            destroyString(&text);
            DbParameter parameter = command.CreateParameter();
            // Each kind builds the parameter name from the query's name through its own helper; a
            // type outside the three keeps the name CreateParameter gave.
            switch (*(mFoX.eConnectionType*)((byte*)database + 8))
            {
                case mFoX.eConnectionType.eSQL:
                    parameter.ParameterName = getSqlParameterName((mFoX.DatabaseSQL*)database, id);
                    break;
                case mFoX.eConnectionType.eODBC:
                    parameter.ParameterName = getOdbcParameterName((mFoX.DatabaseODBC*)database, id);
                    break;
                case mFoX.eConnectionType.eORA:
                    parameter.ParameterName = getOracleParameterName((mFoX.DatabaseORA*)database, id);
                    break;
            }
            // The value travels as text, and convertFieldValue turns it into the field type the
            // query gives for this index.
            parameter.Value = convertFieldValue(toManagedString(getParameterValue(query, &text, index)), getParameterType(query, index));
            destroyString(&text);
            command.Parameters.Add(parameter);
        }
        // A non-SELECT query runs with ExecuteNonQuery and adds nothing to result.
        if (!isSelectQuery(query))
        {
            command.ExecuteNonQuery();
            return;
        }
        using (DbDataReader reader = command.ExecuteReader())
        {
            std.wstring name;
            std.wstring value;
            initializeEmptyString(&name);
            initializeEmptyString(&value);
            // Each reader row becomes one SQLRow with one column per field, named by the field
            // name and valued by its text; a DBNull value gives an empty string.
            while (reader.Read())
            {
                FoX.SQLRow* row = createRow();
                for (int column = 0; column < reader.FieldCount; column++)
                {
                    FoX.SQLColumn* sqlColumn = createColumn();
                    toNativeString(reader.GetName(column), &name);
                    toNativeString(reader[column].ToString(), &value);
                    setColumnData(sqlColumn, &name, &value);
                    addColumn(row, sqlColumn);
                }
                addRow(result, row);
            }
            // The two name and value strings, reused for every column, are freed once after the
            // last row.
            destroyString(&name);
            destroyString(&value);
        }
    }

    internal static void destroyTableBase(mFoX.DatabaseTableBase* table)
    {
        // Only the column vector at +44 is released here.
        destroyColumnVector((std.column_vector*)((byte*)table + 44));
    }
}
