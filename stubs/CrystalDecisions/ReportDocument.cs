// Stand-in for CrystalDecisions.CrystalReports.Engine (Crystal Reports runtime, a report renderer
// that can't be had here): ReportDocument with Load, SetDataSource, Subreports and
// SetParameterValue, the Subreports collection and EngineException. No layout engine: a document
// keeps what it was given (the layout's name, the bound tables, the parameter values) and
// CrystalReportViewer shows it. A layout file (.rpt) is the stand-in's own plain text: lines
// "Layout=<name>" and "Subreport=<name>" (one per subreport, in order). Load throws
// EngineException when the file is missing, as the real engine does.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
    {
    public class EngineException : Exception
        {
        public EngineException(string message) : base(message) { }
        }

    public class ReportDocument
        {
        private readonly ReportDocument _main;
        private readonly List<DataTable> _tables = new List<DataTable>();
        private readonly ParameterFields _parameterFields = new ParameterFields();
        private readonly Subreports _subreports = new Subreports();

        public ReportDocument() { }

        private ReportDocument(ReportDocument main, string name)
            {
            _main = main;
            Name = name;
            }

        public string Name { get; private set; } = "";
        public string FileName { get; private set; } = "";
        public Subreports Subreports { get { return _subreports; } }
        /// <summary>Every parameter set on the report and its subreports (ReportName "" is the main report).</summary>
        public ParameterFields ParameterFields { get { return _main == null ? _parameterFields : _main.ParameterFields; } }
        /// <summary>Stand-in only: the tables bound with SetDataSource, in order.</summary>
        public IList<DataTable> DataSourceTables { get { return _tables; } }

        public void Load(string filename)
            {
            if (!File.Exists(filename))
                throw new EngineException("Load report failed: " + filename + " not found.");
            _subreports.Clear();
            foreach (string line in File.ReadAllLines(filename))
                {
                string l = line.Trim();
                if (l.StartsWith("Layout="))
                    Name = l.Substring(7);
                else if (l.StartsWith("Subreport="))
                    _subreports.Add(new ReportDocument(this, l.Substring(10)));
                }
            FileName = filename;
            }

        public void SetDataSource(DataSet dataSet)
            {
            _tables.Clear();
            foreach (DataTable t in dataSet.Tables)
                _tables.Add(t);
            }

        public void SetDataSource(DataTable dataTable)
            {
            _tables.Clear();
            _tables.Add(dataTable);
            }

        public void SetParameterValue(string name, object val)
            {
            SetParameterValue(name, val, "");
            }

        public void SetParameterValue(string name, object val, string subreport)
            {
            ParameterField field = ParameterFields.Find(name, subreport);
            if (field == null)
                {
                field = new ParameterField { Name = name, ReportName = subreport };
                ParameterFields.Add(field);
                }
            field.CurrentValues.Clear();
            field.CurrentValues.Add(new ParameterDiscreteValue { Value = val });
            }
        }

    public class Subreports : List<ReportDocument> { }
    }
