using System;
using System.Collections;
using System.Data;
using Bralerio.Example;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.Tests
{
	/// <summary>
	/// The database that db/setup.sh creates, and the parameters a report engine would pass.
	/// </summary>
	public static class TestDatabase
	{
		public const string CONNECTION_STRING = "Server=localhost;Database=bralerio;User ID=bralerio;Password=bralerio";

		public static DataLib DataLib()
		{
			return new DataLib(CONNECTION_STRING);
		}

		/// <summary>
		/// TempFundTable for the given IDs, then the given name and value pairs.
		/// </summary>
		public static ProcessParameters Parameters(string ids, params object[] namesAndValues)
		{
			ProcessParameters parameters = new ProcessParameters();
			parameters.Add(new ProcessParameter("TempFundTable", Program.MakeLookupView(ids)));
			for (int i = 0; i < namesAndValues.Length; i += 2)
				parameters.Add(new ProcessParameter((string)namesAndValues[i], namesAndValues[i + 1]));
			return parameters;
		}

		/// <summary>
		/// The values of one column, as text joined by commas.
		/// </summary>
		public static string Column(DataTable table, string column)
		{
			ArrayList values = new ArrayList();
			foreach (DataRow row in table.Rows)
				values.Add(Convert.ToString(row[column]));
			return string.Join(",", (string[])values.ToArray(typeof(string)));
		}
	}
}
