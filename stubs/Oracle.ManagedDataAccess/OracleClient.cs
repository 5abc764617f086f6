// Stand-in for Oracle.ManagedDataAccess (Oracle's data provider, not served for .NET Framework by any package
// registry here): only the members that FoxProject.14 calls, handing on to System.Data.Odbc. The connection
// string is an ODBC one; the schema collections "Tables" and "Views" are answered from information_schema.
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Wraps one OdbcConnection that every overridden member forwards to, and OracleDataAdapter
    /// reaches it through OracleCommand.Connection to run its query.
    /// </summary>
    public class OracleConnection : DbConnection
    {
        internal readonly OdbcConnection Connection = new OdbcConnection();

        public override string ConnectionString
        {
            get => Connection.ConnectionString;
            set => Connection.ConnectionString = value;
        }

        public override string Database => Connection.Database;

        public override string DataSource => Connection.DataSource;

        public override string ServerVersion => Connection.ServerVersion;

        public override ConnectionState State => Connection.State;

        public override void Open()
        {
            Connection.Open();
        }

        public override void Close()
        {
            Connection.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Connection.ChangeDatabase(databaseName);
        }

        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, new string[0]);
        }

        // Tables: OWNER, TABLE_NAME; Views: OWNER, VIEW_NAME; the first restriction is the owner.
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            // Any collection name other than "Views" gets the base-table query. Only the owner
            // restriction is applied, while the Oracle provider also filters these collections on
            // a second restriction, the table or view name.
            bool views = collectionName == "Views";
            OdbcCommand command = new OdbcCommand(views
                ? "SELECT table_schema AS OWNER, table_name AS VIEW_NAME FROM information_schema.views WHERE TRUE"
                : "SELECT table_schema AS OWNER, table_name AS TABLE_NAME FROM information_schema.tables WHERE table_type = 'BASE TABLE'", Connection);
            if (restrictionValues.Length > 0 && restrictionValues[0] != null)
            {
                command.CommandText += " AND table_schema = ?";
                command.Parameters.AddWithValue("OWNER", restrictionValues[0]);
            }
            DataTable result = new DataTable(collectionName);
            new OdbcDataAdapter(command).Fill(result);
            return result;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Connection.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return Connection.CreateCommand();
        }
    }

    public class OracleCommand
    {
        public OracleCommand(string commandText)
        {
            CommandText = commandText;
        }

        public string CommandText { get; }

        public OracleConnection Connection { get; set; }
    }

    public class OracleDataAdapter
    {
        private readonly OracleCommand selectCommand;

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            return new OdbcDataAdapter(selectCommand.CommandText, selectCommand.Connection.Connection).Fill(dataTable);
        }
    }
}
