using System;
using System.Data;

namespace Bralerio.Shared.Report
{
	/// <summary>
	/// The data that one report or chart of the report engine binds.
	/// </summary>
	public class DataMember
	{
		#region memmvars
		private DataSet dataSource = null;
		private string reportName = null;
		private ReportObjectType reportObjectType = ReportObjectType.Direct;
		#endregion

		#region properties
		public DataSet DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		public string ReportName
		{
			get { return reportName; }
			set { reportName = value; }
		}

		public ReportObjectType ReportObjectType
		{
			get { return reportObjectType; }
			set { reportObjectType = value; }
		}
		#endregion
	}
}
