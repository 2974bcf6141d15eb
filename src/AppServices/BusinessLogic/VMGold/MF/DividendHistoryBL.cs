/*
 * Fetches dividend history and returns it as report data. ProcessData gets a data-access object
 * from a factory built on the injected DataLib and forwards the caller's parameters to its
 * "GetDividendHistory" call. When tables come back, it wraps the whole DataSet in one DataMember
 * and sets no report name or object type.
 */
using System.Configuration;
using System.Data;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	/// <summary>
	/// Builds the report data members for the dividend history report.
	/// </summary>
	public class DividendHistoryBL
	{
		#region memmvars
		private const string USER_ENCRYPT_KEY = "USER_ENCRYPT_KEY_PLACEHOLDER";
		private string applicationFolder = ConfigurationSettings.AppSettings["ApplicationFolder"];
		/// <summary>
		/// Set only by the constructor and handed to a new factory each time CreateDALInstance
		/// runs.
		/// </summary>
		private Bralerio.Shared.DataAccess.DataLib dataLibrary = null;
		#endregion

		#region constructor
		public DividendHistoryBL(Bralerio.Shared.DataAccess.DataLib dataLib)
		{
			dataLibrary=dataLib;
		}
		#endregion

		#region DataMembers
		public Bralerio.Shared.Report.DataMembers ProcessData(Bralerio.Shared.Report.ProcessParameters parameters)
		{
			Bralerio.Shared.Report.DataMembers dataMembers = new Bralerio.Shared.Report.DataMembers();
			Bralerio.Shared.Report.DataMember dataMember = new Bralerio.Shared.Report.DataMember();
			DataSet dataSet = null;			
			Bralerio.Shared.Report.IProcessReportDataEx dataAccess;
			Bralerio.Shared.Report.ProcessParameter parameter =null;

			try
			{
				parameter = parameters.Item("AppDBName");

				Bralerio.Shared.Report.ProcessParameters processParameters = new Bralerio.Shared.Report.ProcessParameters();
				
				if ( parameter != null) 
				{
					processParameters.Add( new Bralerio.Shared.Report.ProcessParameter("AppDBName",parameter.Value));
				}
				processParameters.Add( new Bralerio.Shared.Report.ProcessParameter("Nothing", "" ));

				dataAccess = CreateDALInstance();

				dataSet  = new DataSet("DividendHisDataset") ;
				// The caller's parameters pass through unchanged, and the returned DataSet
				// replaces the one created just above.
				dataSet = dataAccess.ProcessReportDataEx(parameters, "GetDividendHistory");

				// A result with no tables leaves the collection empty, so callers can receive zero
				// members without an exception.
				if ( dataSet.Tables.Count  != 0)
				{
					// Table names stay as the data layer returned them, and ReportName and
					// ReportObjectType keep the DataMember defaults.
					dataMember.DataSource = dataSet;
					dataMembers.Add(dataMember);
	
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				dataAccess = null;
			}
			return dataMembers;
		}

		#endregion
		
		#region private methods
		private Bralerio.Shared.Report.IProcessReportDataEx CreateDALInstance()
		{
			MFRECommonDALFactory factory=null;
			try
			{
				factory = new MFRECommonDALFactory(this.dataLibrary);
				// The MFRECommon.DividendHisotory value selects which data-access implementation
				// the factory returns.
				return( factory.GetMFRECommonDAL( Bralerio.Shared.VMGold.MF.MFRECommon.DividendHisotory) );
			}
			catch
			{
				throw;
			}
			finally
			{
				factory = null;
			}
		}
		#endregion

	}
}
