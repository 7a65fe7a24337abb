// Stand-in for CrystalDecisions.Shared (Crystal Reports runtime): the parameter collection a
// ReportDocument keeps, ParameterFields of ParameterField with their CurrentValues of
// ParameterDiscreteValue. The stand-in's viewer lists them.
using System.Collections.Generic;

namespace CrystalDecisions.Shared
    {
    public class ParameterFields : List<ParameterField>
        {
        public ParameterField Find(string name, string reportName)
            {
            return Find(f => f.Name == name && f.ReportName == reportName);
            }
        }

    public class ParameterField
        {
        public string Name { get; set; } = "";
        /// <summary>The subreport the parameter belongs to; "" for the main report.</summary>
        public string ReportName { get; set; } = "";
        public ParameterValues CurrentValues { get; } = new ParameterValues();
        }

    public class ParameterValues : List<ParameterValue> { }

    public abstract class ParameterValue { }

    public class ParameterDiscreteValue : ParameterValue
        {
        public object Value { get; set; }
        }
    }
