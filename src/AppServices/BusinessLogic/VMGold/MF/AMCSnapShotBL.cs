/*
 * Fetches AMC snapshot and NAV data and packages it as report data. ProcessData gets a data-access
 * object from a factory built on the injected DataLib and sends the caller's parameters to its
 * "GetAMCSnapAndNav" call. If any tables come back, it renames the first one and wraps the whole
 * DataSet in a single DataMember aimed at "MainReport". The DataLib passed to the constructor is
 * the only state shared between calls. GetDataviewData works apart from that path: it walks a
 * DataView taken from the parameters.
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
	/// Builds the report data members for the AMC snapshot report.
	/// </summary>
	public class AMCSnapShotBL
	{
		#region memmvars
		private const string USER_ENCRYPT_KEY = "USER_ENCRYPT_KEY_PLACEHOLDER";
		private string applicationFolder = ConfigurationSettings.AppSettings["ApplicationFolder"];

		/// <summary>
		/// Set only by the constructor; CreateDALInstance hands it to a new factory on every
		/// ProcessData call.
		/// </summary>
		private Bralerio.Shared.DataAccess.DataLib dataLibrary = null;
		#endregion

		#region constructor
		public AMCSnapShotBL(Bralerio.Shared.DataAccess.DataLib dataLib)
		{
			dataLibrary=dataLib;
		}
		#endregion

		#region public members

		#endregion

   
		public void GetDataviewData(Bralerio.Shared.Report.ProcessParameters dbParameters)
		{
			// The "dvFunds" entry must hold a DataView; any other value type makes this cast
			// throw.
			DataView dv = (DataView)dbParameters.Item("dvFunds").Value;

			int DataViewCount=0;

			int AmcCode=0;

		    DataViewCount = dv.Count; 

			try
			{
				for(int i=0; i < DataViewCount; i++)
				{

					// Column 1 of each row must hold a boxed int: DBNull or a long there makes the
					// unboxing cast throw. An empty view skips the loop entirely.
					AmcCode = (int) dv[i].Row[1] ;
				}
			}
			catch
			{
				throw;
			}

		}

		
		#region DataMembers
		public Bralerio.Shared.Report.DataMembers ProcessData(Bralerio.Shared.Report.ProcessParameters parameters)
		{
			Bralerio.Shared.Report.DataMembers dataMembers = new Bralerio.Shared.Report.DataMembers();
			Bralerio.Shared.Report.DataMember dataMember = new Bralerio.Shared.Report.DataMember();
			DataSet dataSet = null;			
			Bralerio.Shared.Report.IProcessReportDataEx dataAccess;
			Bralerio.Shared.Report.ProcessParameter parameter =null;
			bool fundNotavai = false;


			try
			{
				dataSet  = new DataSet("REFundSnapShotDataSet") ;

				parameter = parameters.Item("AppDBName");

				Bralerio.Shared.Report.ProcessParameters processParameters = new Bralerio.Shared.Report.ProcessParameters();
				
				if ( parameter != null) 
				{
					processParameters.Add( new Bralerio.Shared.Report.ProcessParameter("AppDBName",parameter.Value));
				}

				dataAccess = CreateDALInstance();

				// The caller's full parameter collection goes to the data layer unchanged, with
				// "GetAMCSnapAndNav" naming the operation.
				dataSet = dataAccess.ProcessReportDataEx(parameters, "GetAMCSnapAndNav");

				if ( !fundNotavai)
				{
					// A DataSet with no tables yields an empty DataMembers collection rather than
					// an error, so callers must handle zero members.
					if(dataSet.Tables.Count !=0)
					{
						// Only the first table is renamed; any further tables keep the names the
						// data layer gave them.
						dataSet.Tables[0].TableName ="REFundSnapShotTable";
						dataMember.DataSource = dataSet;
						dataMember.ReportName = "MainReport";					
						dataMember.ReportObjectType = Bralerio.Shared.Report.ReportObjectType.Direct;
					
						dataMembers.Add(dataMember);
					}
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
				// The MFRECommon.AMSnapShot value selects which data-access implementation the
				// factory returns.
				return( factory.GetMFRECommonDAL( Bralerio.Shared.VMGold.MF.MFRECommon.AMSnapShot) );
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
