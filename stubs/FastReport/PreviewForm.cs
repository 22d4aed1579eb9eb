// Stand-in for FastReport (the report renderer), not FastReport itself.
// The plain preview window of Report.Show(): the report's name, its parameter
// values and the rows of each registered data source (with the band bound to it).
// No layout of the template is drawn.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Data;

namespace FastReport
{
    /// <summary>
    /// Lays out a single-column panel with an auto-sized bold title row, a parameter list fixed at
    /// 110 pixels, then for each data source a caption and a read-only grid, so 3 sources give 3
    /// grid rows of 33.3 percent each. With no sources, one full-height notice takes that place.
    /// The caption names the data bands whose source is that same object. The docked close button
    /// is also the Escape button.
    /// </summary>
    internal class PreviewForm : Form
    {
        public PreviewForm(Report report)
        {
            Text = "Предварительный просмотр - " + report.ReportName;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(900, 650);

            IList<DataSourceBase> sources = report.Dictionary.DataSources;
            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 1;
            layout.RowCount = 2 + Math.Max(1, 2 * sources.Count);

            Label title = new Label();
            title.Text = "Отчет: " + report.ReportName;
            title.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            title.AutoSize = true;
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(title);

            ListView pars = new ListView();
            pars.View = View.Details;
            pars.FullRowSelect = true;
            pars.Dock = DockStyle.Fill;
            pars.Columns.Add("Параметр", 200);
            pars.Columns.Add("Значение", 500);
            foreach (KeyValuePair<string, object> p in report.ParameterValues)
                pars.Items.Add(new ListViewItem(new[] { p.Key, p.Value == null ? "" : p.Value.ToString() }));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 110));
            layout.Controls.Add(pars);

            foreach (DataSourceBase src in sources)
            {
                Label caption = new Label();
                caption.AutoSize = true;
                caption.Text = "Источник данных " + src.Name + BoundBands(report, src)
                               + ", строк: " + (src.Table == null ? 0 : src.Table.Rows.Count);
                layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                layout.Controls.Add(caption);

                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.RowHeadersVisible = false;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                grid.DataSource = src.Table;
                Shown += delegate { grid.ClearSelection(); };
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / sources.Count));
                layout.Controls.Add(grid);
            }
            if (sources.Count == 0)
            {
                Label none = new Label();
                none.AutoSize = true;
                none.Text = "Источники данных не зарегистрированы (запрос по соединению не выполняется).";
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
                layout.Controls.Add(none);
            }
            Button close = new Button();
            close.Text = "Закрыть";
            close.Dock = DockStyle.Bottom;
            close.Click += delegate { Close(); };
            CancelButton = close;
            Controls.Add(layout);
            Controls.Add(close);
        }

        private static string BoundBands(Report report, DataSourceBase src)
        {
            List<string> names = new List<string>();
            foreach (ReportPage page in report.Pages)
                foreach (BandBase band in page.Bands)
                {
                    DataBand db = band as DataBand;
                    if (db != null && db.DataSource == src) names.Add(db.Name);
                }
            return names.Count == 0 ? " (не привязан к бэнду)" : " -> " + string.Join(", ", names);
        }
    }
}
