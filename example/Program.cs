/*
 * Command-line driver for the report classes. args[0] names the report, and each later Name=Value
 * argument becomes a ProcessParameter. A TempFundTable value becomes a DataView through
 * MakeLookupView, so the data access loads it as a temporary table; every other value stays a
 * string. The matching business-logic class runs on a DataLib built from the ConnectionString app
 * setting, and Print writes out each DataMember's tables. Main returns 1 when there are no
 * arguments or the report name is unknown, and 0 after printing.
 */
using System;
using System.Configuration;
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;

namespace Bralerio.Example
{
	/// <summary>
	/// Plays the report engine's part: runs one report class on the database named by the
	/// ConnectionString setting and prints the DataMembers it hands back.
	/// </summary>
	public class Program
	{
		private const string USAGE = "Usage: Example AMCSnapShot|DividendHistory|FundSnapShot [Name=Value ...] (TempFundTable=ID,ID)";

		public static int Main(string[] args)
		{
			DataLib dataLib = null;
			ProcessParameters parameters = new ProcessParameters();
			DataMembers dataMembers = null;
			string name;
			string value;
			int i;

			if (args.Length == 0)
			{
				Console.WriteLine(USAGE);
				return 1;
			}

			dataLib = new DataLib(ConfigurationSettings.AppSettings["ConnectionString"]);
			// Counting starts at 1 because args[0] is the report name.
			for (i = 1; i < args.Length; i++)
			{
				// Each argument needs an '='. Without one, IndexOf gives -1 and Substring(0, -1)
				// throws ArgumentOutOfRangeException. Only the first '=' splits the argument, so
				// "A=b=c" gives name A and value "b=c".
				name = args[i].Substring(0, args[i].IndexOf('='));
				value = args[i].Substring(args[i].IndexOf('=') + 1);
				// For example, TempFundTable=1,3 becomes a view with rows (1,1) and (2,3), which
				// the data access turns into a temporary table of that name.
				if (name == "TempFundTable")
					parameters.Add(new ProcessParameter(name, MakeLookupView(value)));
				else
					parameters.Add(new ProcessParameter(name, value));
			}

			// The DataLib constructor only stores the connection string, so an unknown report name
			// here has opened nothing yet.
			switch (args[0])
			{
				case "AMCSnapShot":
					dataMembers = new AMCSnapShotBL(dataLib).ProcessData(parameters);
					break;
				case "DividendHistory":
					dataMembers = new DividendHistoryBL(dataLib).ProcessData(parameters);
					break;
				case "FundSnapShot":
					dataMembers = new FundSnapShotBL(dataLib).ProcessData(parameters);
					break;
				default:
					Console.WriteLine(USAGE);
					return 1;
			}

			Print(dataMembers);
			return 0;
		}

		/// <summary>
		/// Makes the view of the chosen funds or AMCs: column 1, LookupID, holds each int ID.
		/// </summary>
		public static DataView MakeLookupView(string ids)
		{
			DataTable table = new DataTable("TempFundTable");
			table.Columns.Add("RowNo", typeof(int));
			table.Columns.Add("LookupID", typeof(int));
			// Each piece must parse as an int. An empty piece, as in "1,,3", makes Convert.ToInt32
			// throw FormatException. RowNo is read before the add, so it counts 1, 2, 3 and so on.
			foreach (string id in ids.Split(','))
				table.Rows.Add(table.Rows.Count + 1, Convert.ToInt32(id));
			// Callers get the view rather than the table, so they can set a RowFilter. The data
			// access copies only the visible rows with ToTable.
			return table.DefaultView;
		}

		private static void Print(DataMembers dataMembers)
		{
			DataSet printed = null;

			// A null result and an empty one print different lines.
			if (dataMembers == null || dataMembers.Count == 0)
			{
				Console.WriteLine(dataMembers == null ? "DataMembers: null" : "DataMembers: empty");
				return;
			}

			foreach (DataMember dataMember in dataMembers)
			{
				Console.WriteLine("DataMember ReportName=" + dataMember.ReportName + " ReportObjectType=" + dataMember.ReportObjectType);
				// The check is by reference and compares only with the DataSource printed last.
				// Members that share one DataSet in a row print its tables once, but a set that
				// comes back later, after a different one, prints again.
				if (dataMember.DataSource == printed)
				{
					Console.WriteLine("  (the same DataSource as above)");
					continue;
				}

				foreach (DataTable table in dataMember.DataSource.Tables)
				{
					Console.WriteLine("  Table " + table.TableName + " (" + table.Rows.Count + " rows)");
					foreach (DataRow row in table.Rows)
						Console.WriteLine("    " + string.Join(" | ", row.ItemArray));
				}
				printed = dataMember.DataSource;
			}
		}
	}
}
