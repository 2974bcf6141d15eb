using System;
using System.Data;

namespace Bralerio.Shared.Report
{
	/// <summary>
	/// Runs a report's stored procedure and returns its result sets.
	/// </summary>
	public interface IProcessReportDataEx
	{
		DataSet ProcessReportDataEx(ProcessParameters parameters, string procedureName);
	}
}
