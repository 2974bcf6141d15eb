using System;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.VMGold.MF;

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF
{
	/// <summary>
	/// Hands out the data access of the mutual fund reports.
	/// </summary>
	public class MFRECommonDALFactory
	{
		#region memmvars
		private DataLib dataLibrary = null;
		#endregion

		#region constructor
		public MFRECommonDALFactory(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}
		#endregion

		#region public members
		/// <summary>
		/// Returns the data access for the given report. Each report names its own stored
		/// procedures, so MFRECommonDAL serves all of them.
		/// </summary>
		public IProcessReportDataEx GetMFRECommonDAL(MFRECommon reportType)
		{
			return new MFRECommonDAL(dataLibrary);
		}
		#endregion
	}
}
