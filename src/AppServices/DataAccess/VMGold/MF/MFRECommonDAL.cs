using System;
using System.Collections;
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.AppServices.DataAccess.VMGold.MF
{
	/// <summary>
	/// Runs the mutual fund reports' stored procedures through the DataLib.
	/// </summary>
	public class MFRECommonDAL : IProcessReportDataEx
	{
		#region memmvars
		private DataLib dataLibrary = null;
		#endregion

		#region constructor
		public MFRECommonDAL(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}
		#endregion

		#region public members
		/// <summary>
		/// Runs the named procedure and returns its result sets as the tables of one DataSet.
		/// AppDBName names the database it runs in; a DataView reaches it as a temporary table of
		/// the parameter's name holding the view's rows; every other parameter goes to the
		/// procedure's parameter of the same name, where it declares one.
		/// </summary>
		public DataSet ProcessReportDataEx(ProcessParameters parameters, string procedureName)
		{
			Hashtable parameterValues = new Hashtable(StringComparer.OrdinalIgnoreCase);
			ArrayList tempTables = new ArrayList();
			string databaseName = null;
			try
			{
				foreach (ProcessParameter parameter in parameters)
				{
					if (parameter.Name == "AppDBName")
						databaseName = Convert.ToString(parameter.Value);
					else if (parameter.Value is DataView)
						tempTables.Add(((DataView)parameter.Value).ToTable(parameter.Name));
					else if (!parameterValues.ContainsKey(parameter.Name))
						parameterValues.Add(parameter.Name, parameter.Value);
				}

				return dataLibrary.RunProcedure(databaseName, procedureName, parameterValues, tempTables);
			}
			catch
			{
				throw;
			}
			finally
			{
				parameterValues = null;
				tempTables = null;
			}
		}
		#endregion
	}
}
