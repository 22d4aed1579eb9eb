// Stand-in for System.Data.OleDb (Jet) on SQLite: the data adapter (Fill only).
// DataTable columns are typed by the same declared-type rule as the reader, also when the
// result is empty (the code fills typed rows into empty templates); expression columns
// without a declared type are Object.
namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly OleDbCommand _command;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            _command = new OleDbCommand(selectCommandText, connection);
        }

        public OleDbDataAdapter(OleDbCommand selectCommand) { _command = selectCommand; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable t = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
            return Fill(t);
        }

        // Adds the columns the table lacks, then appends the rows.
        public int Fill(DataTable dataTable)
        {
            using (OleDbDataReader r = _command.ExecuteReader())
            {
                var cols = new DataColumn[r.Kinds.Length];
                for (int i = 0; i < cols.Length; i++)
                {
                    string name = r.Names[i];
                    if (dataTable.Columns.Contains(name) && Array.IndexOf(cols, dataTable.Columns[name]) < 0)
                        cols[i] = dataTable.Columns[name];
                    else
                    {
                        string unique = name;   // a repeated name becomes NAME1, NAME2 … as in DbDataAdapter
                        for (int n = 1; dataTable.Columns.Contains(unique); n++) unique = name + n;
                        cols[i] = dataTable.Columns.Add(unique, JetValue.TypeOf(r.Kinds[i]));
                    }
                }
                int count = 0;
                dataTable.BeginLoadData();
                while (r.Read())
                {
                    DataRow row = dataTable.NewRow();
                    for (int i = 0; i < cols.Length; i++) row[cols[i]] = r.Value(i);
                    dataTable.Rows.Add(row);
                    count++;
                }
                dataTable.EndLoadData();
                return count;
            }
        }

        public void Dispose() { }
    }
}
