/*
 * Exercises the module's database connections against a live test database reached through ODBC,
 * using Native's connection string, which comes from FOXPROJECT_ODBC or a local default.
 * Native.Connection builds each connection; the test initializes it, inspects the database behind
 * its wrapper, then releases or closes it. The text read at byte offset 12 of that database is
 * empty after a successful open and ends with the failing method's tag otherwise. Other tests
 * cover copying a connection, the Oracle-kind table lookup and query, parameter naming per kind,
 * the table wrapper's queries and the password encoding round trip.
 */
using System;
using System.Data;
using Xunit;

public unsafe class DatabaseTests
{
    [Fact]
    public void OdbcConnectionIsInitializedOpenAndReleased()
    {
        FoX.Connection* connection = Native.Connection(FoX.eConnectionType.eODBC, Native.OdbcConnectionString);
        Assert.True(Module1.initializeConnection(connection));
        Assert.Equal(FoX.eInitializationState.INITIALIZED_SUCCESS, Module1.getInitializationState(connection));
        mFoX.DatabaseBase* database = Native.Database(connection);
        Assert.True(Module1.isDatabaseOpen(database));
        // An empty text at offset 12 after a successful open means no error was recorded.
        Assert.Equal("", Module1.toManagedString((std.wstring*)((byte*)database + 12)));

        // Release moves the state back to NOT_INITIALIZED and closes the database. The test still
        // reads the database through the pointer it took before the release.
        Module1.releaseConnection(connection);
        Assert.Equal(FoX.eInitializationState.NOT_INITIALIZED, Module1.getInitializationState(connection));
        Assert.False(Module1.isDatabaseOpen(database));
    }

    [Fact]
    public void WrongConnectionStringFailsWithErrorTextUntilItIsChanged()
    {
        // With the default string, Database=foxproject becomes Database=missing_foxproject, which
        // the test expects not to exist, so the open fails.
        FoX.Connection* connection = Native.Connection(FoX.eConnectionType.eODBC, Native.OdbcConnectionString.Replace("Database=", "Database=missing_"));
        Assert.False(Module1.initializeConnection(connection));
        Assert.Equal(FoX.eInitializationState.INITIALIZED_FAILED, Module1.getInitializationState(connection));
        mFoX.DatabaseBase* database = Native.Database(connection);
        Assert.False(Module1.isDatabaseOpen(database));
        // The module's own error text ends with the tag of the method that failed. getLastError
        // separately fills a non-empty system error and returns true.
        Assert.EndsWith("[DatabaseODBC::OpenConnection]", Module1.toManagedString((std.wstring*)((byte*)database + 12)));
        std.wstring* systemError = Native.String("");
        Assert.True(Module1.getLastError(systemError));
        Assert.NotEqual("", Module1.toManagedString(systemError));

        // With the good string set on the wrapper, the same connection initializes again after its
        // failed attempt, so a failed state does not block a retry. closeConnection then closes
        // the database.
        Module1.setWrapperConnectionString(Module1.getDatabaseWrapper(connection), Native.String(Native.OdbcConnectionString));
        Assert.True(Module1.initializeConnection(connection));
        Assert.True(Module1.isDatabaseOpen(database));
        Module1.closeConnection(connection);
        Assert.False(Module1.isDatabaseOpen(database));
    }

    [Fact]
    public void SqlServerConnectionFailsHereWithErrorText()
    {
        // Port 1 on localhost is expected to refuse, and Connect Timeout=2 bounds the wait to two
        // seconds. The error text only has to contain the DatabaseSQL tag, not end with it.
        FoX.Connection* connection = Native.Connection(FoX.eConnectionType.eSQL, "Server=localhost,1;Database=foxproject;User ID=foxproject;Password=foxproject;Connect Timeout=2");
        Assert.False(Module1.initializeConnection(connection));
        Assert.Equal(FoX.eInitializationState.INITIALIZED_FAILED, Module1.getInitializationState(connection));
        Assert.Contains("[DatabaseSQL::OpenConnection]", Module1.toManagedString((std.wstring*)((byte*)Native.Database(connection) + 12)));
    }

    [Fact]
    public void CopyConnectionCopiesNameConnectionStringAndType()
    {
        FoX.Connection* source = Native.Connection(FoX.eConnectionType.eORA, Native.OdbcConnectionString);
        FoX.Connection* copy = Native.Connection(FoX.eConnectionType.eODBC, "");
        // copyConnection overwrites the target's type, the type name that Native.Connection stores
        // at offset 16 and the connection string at offset 40. eODBC and the empty string are
        // replaced with the source's values.
        Module1.copyConnection(copy, source);
        Assert.Equal(FoX.eConnectionType.eORA, Module1.getConnectionType(copy));
        Assert.Equal("eORA", Module1.toManagedString((std.wstring*)((byte*)copy + 16)));
        Assert.Equal(Native.OdbcConnectionString, Module1.toManagedString((std.wstring*)((byte*)copy + 40)));
    }

    [Fact]
    public void OracleKindFindsAndReadsATable()
    {
        // The table is recreated on each run through a direct ODBC connection, so it holds exactly
        // the rows invoice and order.
        Native.Execute("DROP TABLE IF EXISTS fox_documents; CREATE TABLE fox_documents (name varchar(40)); INSERT INTO fox_documents VALUES ('invoice'), ('order')");
        FoX.Connection* connection = Native.Connection(FoX.eConnectionType.eORA, Native.OdbcConnectionString);
        Assert.True(Module1.initializeConnection(connection));
        mFoX.DatabaseORA* database = (mFoX.DatabaseORA*)Native.Database(connection);
        // The lookup finds the bare name and the quoted name qualified by public. It finds neither
        // the same table under information_schema nor a missing one, so a schema given in the name
        // must match.
        Assert.True(Module1.oracleTableExists(database, "Tables", "TABLE_NAME", "fox_documents"));
        Assert.True(Module1.oracleTableExists(database, "Tables", "TABLE_NAME", "\"public\".\"fox_documents\""));
        Assert.False(Module1.oracleTableExists(database, "Tables", "TABLE_NAME", "information_schema.fox_documents"));
        Assert.False(Module1.oracleTableExists(database, "Tables", "TABLE_NAME", "fox_missing"));
        // queryOracle returns a DataTable, and ORDER BY fixes the row order that the assertion
        // relies on.
        DataTable rows = Module1.queryOracle(database, "SELECT name FROM fox_documents ORDER BY name");
        Assert.Equal(new object[] { "invoice", "order" }, new[] { rows.Rows[0][0], rows.Rows[1][0] });
        Module1.releaseConnection(connection);
    }

    [Fact]
    public void SqlFamilyAndParameterNamesFollowTheKind()
    {
        FoX.Connection* connection = Native.Connection(FoX.eConnectionType.eODBC, Native.OdbcConnectionString);
        Assert.True(Module1.initializeConnection(connection));
        mFoX.DatabaseBase* database = Native.Database(connection);
        // The ODBC kind reports MYSQL for this database and uses the positional ? whatever the
        // name. The SQL and Oracle kinds prefix the name with @ and :, and they are called with a
        // null database.
        Assert.Equal(mFoX.eSQLFamily.MYSQL, Module1.getOdbcSqlFamily((mFoX.DatabaseODBC*)database));
        Assert.Equal("?", Module1.getOdbcParameterName((mFoX.DatabaseODBC*)database, "id"));
        Assert.Equal("@id", Module1.getSqlParameterName(null, "id"));
        Assert.Equal(":id", Module1.getOracleParameterName(null, "id"));
        Module1.releaseConnection(connection);
    }

    [Fact]
    public void TableWrapperRunsQueriesChecksClosesAndTakesAConnectionString()
    {
        Native.Execute("DROP TABLE IF EXISTS fox_batches; CREATE TABLE fox_batches (pages int, received date); INSERT INTO fox_batches VALUES (3, '2026-11-30')");
        FoX.Connection* connection = Native.Connection(FoX.eConnectionType.eODBC, Native.OdbcConnectionString);
        Assert.True(Module1.initializeConnection(connection));
        // The table is 56 zeroed bytes with the connection's database pointer at byte offset 4.
        // The wrapper is 16 zeroed bytes with the table at offset 8, and check and open both read
        // through these pointers.
        mFoX.DatabaseTableBase* table = (mFoX.DatabaseTableBase*)Native.Zeroed(56);
        *(mFoX.DatabaseBase**)((byte*)table + 4) = Native.Database(connection);
        mFoX.DatabaseTableWrapper* wrapper = (mFoX.DatabaseTableWrapper*)Native.Zeroed(16);
        *(mFoX.DatabaseTableBase**)((byte*)wrapper + 8) = table;
        Assert.True(Module1.checkTableWrapper(wrapper));
        Assert.True(Module1.isTableWrapperOpen(wrapper));

        FoX.SQLRecordSet* result = (FoX.SQLRecordSet*)Native.Zeroed(16);
        // The insert is sent with select false and leaves the record set with no rows. The
        // following select reuses the same record set and fills it with both rows whose pages
        // exceed 2.
        Module1.executeTableQuery(wrapper, Native.Query("INSERT INTO fox_batches VALUES (?, ?)", false,
            ("pages", "12", FoX.SQLTableField.eSQLFieldType.eSQLInt), ("received", "2026-12-01", FoX.SQLTableField.eSQLFieldType.eSQLDateTime)), result);
        Assert.Empty(Native.Rows(result));
        Module1.executeTableQuery(wrapper, Native.Query("SELECT pages, received FROM fox_batches WHERE pages > ? ORDER BY pages", true,
            ("pages", "2", FoX.SQLTableField.eSQLFieldType.eSQLInt)), result);
        // Each row reads as name=value pairs. The expected date text comes from concatenating a
        // DateTime, so it follows DateTime.ToString in the current culture, time part included.
        Assert.Equal(new[] { "pages=3 received=" + new DateTime(2026, 11, 30), "pages=12 received=" + new DateTime(2026, 12, 1) }, Native.Rows(result));

        *((int*)table + 10) = 1;
        // With the int at byte offset 40 of the table set to 1 just before, close makes check and
        // open both report false.
        Module1.closeTableWrapper(wrapper);
        Assert.False(Module1.checkTableWrapper(wrapper));
        Assert.False(Module1.isTableWrapperOpen(wrapper));

        // The new connection string lands in the handle string at offset 4 of the connection's
        // database, the same object the table points at.
        Module1.setTableConnectionString(wrapper, Native.String("Driver={PostgreSQL Unicode};Server=localhost"));
        Assert.Equal("Driver={PostgreSQL Unicode};Server=localhost", Module1.getHandleString((StringRoot*)((byte*)Native.Database(connection) + 4)));
    }

    [Fact]
    public void PasswordIsEncodedAndDecodedBack()
    {
        std.wstring* password = Native.String("s3cret-Passw0rd");
        // Encoding rewrites the string in place so it no longer reads as the input, and decoding
        // the result restores it exactly.
        Module1.encodePassword(password);
        Assert.NotEqual("s3cret-Passw0rd", Module1.toManagedString(password));
        Module1.decodePassword(password);
        Assert.Equal("s3cret-Passw0rd", Module1.toManagedString(password));
    }
}
