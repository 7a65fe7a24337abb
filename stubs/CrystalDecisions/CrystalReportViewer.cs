// Stand-in for CrystalDecisions.Windows.Forms.CrystalReportViewer (Crystal Reports viewer
// control). No layout engine: it shows what its ReportDocument was given, in plain WinForms
// controls: the layout's name, one grid per bound table (the main report's, then each
// subreport's) and the list of parameter values, so a person can see what the report got.
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
    {
    public class CrystalReportViewer : UserControl
        {
        private object _reportSource;
        private readonly Label _lblLayout = new Label();
        private readonly TabControl _tabs = new TabControl();

        public CrystalReportViewer()
            {
            _lblLayout.Dock = DockStyle.Top;
            _lblLayout.Height = 24;
            _lblLayout.TextAlign = ContentAlignment.MiddleLeft;
            _tabs.Dock = DockStyle.Fill;
            Controls.Add(_tabs);
            Controls.Add(_lblLayout);
            }

        public int ActiveViewIndex { get; set; }
        /// <summary>
        /// Both selection formulas are only stored in this stub and filter no records, unlike the
        /// Crystal Reports viewer, which applies them to the report's data.
        /// </summary>
        public string SelectionFormula { get; set; } = "";
        public string ViewTimeSelectionFormula { get; set; } = "";
        public bool ShowGroupTreeButton { get; set; } = true;
        public bool ShowRefreshButton { get; set; } = true;

        public object ReportSource
            {
            get { return _reportSource; }
            set { _reportSource = value; Mostra(); }
            }

        public override void Refresh()
            {
            Mostra();
            base.Refresh();
            }

        private void Mostra()
            {
            _tabs.TabPages.Clear();
            // Only a ReportDocument is shown in this stub. Any other source, such as a report file
            // path (which the Crystal Reports viewer loads), leaves the viewer blank.
            ReportDocument doc = _reportSource as ReportDocument;
            _lblLayout.Text = doc == null ? "" : doc.Name + "  (" + doc.FileName + ")";
            if (doc == null)
                return;
            AggiungiTabelle(doc, "");
            foreach (ReportDocument sub in doc.Subreports)
                AggiungiTabelle(sub, sub.Name + ": ");

            ListView lv = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            lv.Columns.Add("Parameter", 150);
            lv.Columns.Add("Subreport", 120);
            lv.Columns.Add("Value", 300);
            foreach (ParameterField f in doc.ParameterFields)
                {
                object v = f.CurrentValues.Count > 0 ? ((ParameterDiscreteValue)f.CurrentValues[0]).Value : null;
                lv.Items.Add(new ListViewItem(new[] { f.Name, f.ReportName, Convert.ToString(v) }));
                }
            TabPage tp = new TabPage("Parameters");
            tp.Controls.Add(lv);
            _tabs.TabPages.Add(tp);
            }

        private void AggiungiTabelle(ReportDocument doc, string prefisso)
            {
            foreach (DataTable t in doc.DataSourceTables)
                {
                DataGridView dg = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = t };
                // A header logo that isn't a readable image shows as an empty cell.
                dg.DataError += (s, e) => { e.ThrowException = false; };
                TabPage tp = new TabPage(prefisso + t.TableName);
                tp.Controls.Add(dg);
                // Binary columns (the header logo) are shown as pictures above the grid.
                FlowLayoutPanel immagini = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
                foreach (DataColumn c in t.Columns)
                    if (c.DataType == typeof(byte[]))
                        foreach (DataRow r in t.Rows)
                            try
                                {
                                immagini.Controls.Add(new PictureBox { Image = Image.FromStream(new MemoryStream((byte[])r[c])), SizeMode = PictureBoxSizeMode.AutoSize });
                                }
                            catch (Exception)
                                {
                                }
                if (immagini.Controls.Count > 0)
                    tp.Controls.Add(immagini);
                _tabs.TabPages.Add(tp);
                }
            }
        }
    }
