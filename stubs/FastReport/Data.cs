// Stand-in for FastReport (the report renderer), not FastReport itself.
// Only what the sources of RR call: the dictionary of a report with its
// connections (read from the .frx template) and its registered data sources.
using System.Collections.Generic;
using System.Data;

namespace FastReport.Data
{
    /// <summary>A connection declared in the template. Nothing is ever opened on it.</summary>
    public class DataConnectionBase
    {
        /// <summary>Element name in the template, e.g. OleDbDataConnection.</summary>
        public string TypeName { get; internal set; }
        public string Name { get; internal set; }
        public string ConnectionString { get; set; }
    }

    /// <summary>A data source registered with Report.RegisterData.</summary>
    public class DataSourceBase
    {
        public string Name { get; internal set; }
        public DataTable Table { get; internal set; }
    }

    public class Dictionary
    {
        private readonly List<DataConnectionBase> _connections = new List<DataConnectionBase>();
        private readonly List<DataSourceBase> _dataSources = new List<DataSourceBase>();

        public IList<DataConnectionBase> Connections { get { return _connections.AsReadOnly(); } }

        /// <summary>Registered data sources, in the order they were registered.</summary>
        public IList<DataSourceBase> DataSources { get { return _dataSources.AsReadOnly(); } }

        internal void AddConnection(DataConnectionBase c) { _connections.Add(c); }

        internal void RegisterData(DataTable table, string name)
        {
            // Registering a name again replaces the table and keeps the index.
            DataSourceBase src = _dataSources.Find(s => s.Name == name);
            if (src == null)
            {
                src = new DataSourceBase { Name = name };
                _dataSources.Add(src);
            }
            src.Table = table;
        }

        internal void Clear()
        {
            _connections.Clear();
            _dataSources.Clear();
        }
    }
}
