// Stand-in for FastReport (the report renderer), not FastReport itself.
// Load reads the .frx template (XML): the report's name, its connections,
// its declared parameters, its pages and the bands directly on each page.
// Show() opens a plain preview window (PreviewForm): it draws no layout and
// runs no query on the connection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Xml;
using FastReport.Data;

namespace FastReport
{
    public class Report : IDisposable
    {
        private readonly List<ReportPage> _pages = new List<ReportPage>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>
        /// When set, Show() hands the report to this instead of opening the preview
        /// window (for tests: what the report was given can be asserted there).
        /// </summary>
        public static Action<Report> ShowHandler;

        public Report()
        {
            Dictionary = new Dictionary();
        }

        /// <summary>ReportInfo.Name of the template (its file name if that is empty).</summary>
        public string ReportName { get; private set; }

        /// <summary>The path the template was read from.</summary>
        public string FileName { get; private set; }

        public Dictionary Dictionary { get; private set; }

        public IList<ReportPage> Pages { get { return _pages.AsReadOnly(); } }

        /// <summary>Parameter values: those declared in the template (null until set) and those set.</summary>
        public IDictionary<string, object> ParameterValues
        {
            get { return new ReadOnlyDictionary<string, object>(_parameters); }
        }

        public void Load(string fileName)
        {
            string path = fileName;
            // The callers build Windows paths (StartupPath + "\\Rep\\..."); under Mono on Unix
            // the backslash is no separator.
            if (!File.Exists(path) && Path.DirectorySeparatorChar != '\\')
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                throw new FileNotFoundException("Не найден шаблон отчета: " + fileName, fileName);

            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "Report")
                throw new FormatException("Не шаблон FastReport (.frx): " + fileName);

            _pages.Clear();
            _parameters.Clear();
            Dictionary.Clear();
            FileName = path;
            ReportName = root.GetAttribute("ReportInfo.Name");
            if (ReportName == "") ReportName = Path.GetFileNameWithoutExtension(path);

            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement el = node as XmlElement;
                if (el == null) continue;
                if (el.Name == "Dictionary")
                {
                    foreach (XmlNode d in el.ChildNodes)
                    {
                        XmlElement de = d as XmlElement;
                        if (de == null) continue;
                        if (de.Name.EndsWith("DataConnection", StringComparison.Ordinal))
                            Dictionary.AddConnection(new DataConnectionBase
                            {
                                TypeName = de.Name,
                                Name = de.GetAttribute("Name"),
                                ConnectionString = de.GetAttribute("ConnectionString")
                            });
                        else if (de.Name == "Parameter")
                            _parameters[de.GetAttribute("Name")] = null;
                    }
                }
                else if (el.Name == "ReportPage")
                {
                    ReportPage page = new ReportPage { Name = el.GetAttribute("Name") };
                    foreach (XmlNode b in el.ChildNodes)
                    {
                        XmlElement be = b as XmlElement;
                        if (be == null || !be.Name.EndsWith("Band", StringComparison.Ordinal)) continue;
                        BandBase band = be.Name == "DataBand" ? new DataBand() : new BandBase();
                        band.TypeName = be.Name;
                        band.Name = be.GetAttribute("Name");
                        page.AddBand(band);
                    }
                    _pages.Add(page);
                }
            }
        }

        public void RegisterData(DataTable data, string name)
        {
            Dictionary.RegisterData(data, name);
        }

        public void SetParameterValue(string complexName, object value)
        {
            _parameters[complexName] = value;
        }

        public void Show()
        {
            Action<Report> handler = ShowHandler;
            if (handler != null)
            {
                handler(this);
                return;
            }
            using (PreviewForm form = new PreviewForm(this))
                form.ShowDialog();
        }

        public void Dispose()
        {
            // Nothing is held open: the preview window is disposed when it closes.
            // What the report was given stays readable.
        }
    }
}
