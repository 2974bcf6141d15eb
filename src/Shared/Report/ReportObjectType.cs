using System;

namespace Bralerio.Shared.Report
{
	/// <summary>
	/// How the report engine binds a data member.
	/// </summary>
	public enum ReportObjectType
	{
		Direct,
		Table,
		Chart
	}
}
