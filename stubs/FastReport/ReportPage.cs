// Stand-in for FastReport (the report renderer), not FastReport itself.
// A page of the template and its named bands (only the bands directly on the page).
using System.Collections.Generic;
using FastReport.Data;

namespace FastReport
{
    public class BandBase
    {
        /// <summary>Element name in the template, e.g. DataBand, ReportTitleBand.</summary>
        public string TypeName { get; internal set; }
        public string Name { get; internal set; }
    }

    public class DataBand : BandBase
    {
        /// <summary>The data source the band prints, as the caller binds it.</summary>
        public DataSourceBase DataSource { get; set; }
    }

    public class ReportPage
    {
        private readonly List<BandBase> _bands = new List<BandBase>();

        public string Name { get; internal set; }
        public IList<BandBase> Bands { get { return _bands.AsReadOnly(); } }

        internal void AddBand(BandBase b) { _bands.Add(b); }
    }
}
