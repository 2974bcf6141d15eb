/*
 * xUnit tests for the AMC snapshot and dividend history reports, and for how MFRECommonDAL handles
 * views, undeclared parameters and AppDBName. The last test only checks that GetDataviewData runs
 * on a view without throwing.
 */
using System;
using System.Data;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Bralerio.AppServices.DataAccess.VMGold.MF;
using Bralerio.Example;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Xunit;

namespace Bralerio.Tests
{
	public class ReportTests
	{
		[Fact]
		public void AMCSnapShotHoldsTheChosenAMCsAndTheirFundsNavs()
		{
			DataMembers dataMembers = new AMCSnapShotBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1,2"));

			Assert.Single(dataMembers);
			Assert.Equal("MainReport", dataMembers[0].ReportName);
			Assert.Equal(ReportObjectType.Direct, dataMembers[0].ReportObjectType);
			DataSet dataSet = dataMembers[0].DataSource;
			Assert.Equal("REFundSnapShotTable", dataSet.Tables[0].TableName);
			Assert.Equal("Northwind Mutual Fund,Contoso Asset Management", TestDatabase.Column(dataSet.Tables[0], "AMCName"));
			// The second table holds two rows for each of funds 1, 2 and 3.
			Assert.Equal("1,1,2,2,3,3", TestDatabase.Column(dataSet.Tables[1], "FundID"));
		}

		[Fact]
		public void DividendHistoryHoldsTheChosenFundsDividends()
		{
			DataMembers dataMembers = new DividendHistoryBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1,3"));

			Assert.Single(dataMembers);
			// DividendHistoryBL leaves ReportName unset.
			Assert.Null(dataMembers[0].ReportName);
			DataTable table = dataMembers[0].DataSource.Tables[0];
			Assert.Equal("1,1,3", TestDatabase.Column(table, "FundID"));
			Assert.Equal("3.0000,2.5000,1.2000", TestDatabase.Column(table, "DividendPerUnit"));
		}

		[Fact]
		public void ADataViewReachesTheProcedureWithTheViewsRowsAndUndeclaredParametersAreDropped()
		{
			// GetDividendHistory declares neither "Nothing" nor "IsMobi", so RunProcedure passes
			// only the parameters the procedure does declare. The filter hides ID 2, and ToTable
			// copies only visible rows, so the temporary table holds 1 and 3.
			ProcessParameters parameters = TestDatabase.Parameters("1,2,3", "Nothing", "", "IsMobi", 1);
			((DataView)parameters.Item("TempFundTable").Value).RowFilter = "LookupID <> 2";

			DataSet dataSet = new MFRECommonDAL(TestDatabase.DataLib()).ProcessReportDataEx(parameters, "GetDividendHistory");

			Assert.Equal("1,1,3", TestDatabase.Column(dataSet.Tables[0], "FundID"));
		}

		[Fact]
		public void AppDBNameNamesTheDatabaseTheProcedureRunsIn()
		{
			// This connection string names no database, so a call only works when AppDBName
			// selects one. The same report without AppDBName is expected to throw.
			DataLib noDatabase = new DataLib("Server=localhost;User ID=bralerio;Password=bralerio");
			ProcessParameters parameters = TestDatabase.Parameters("2", "AppDBName", "bralerio");

			DataMembers dataMembers = new DividendHistoryBL(noDatabase).ProcessData(parameters);

			Assert.Equal("2", TestDatabase.Column(dataMembers[0].DataSource.Tables[0], "FundID"));
			Assert.ThrowsAny<Exception>(delegate { new DividendHistoryBL(noDatabase).ProcessData(TestDatabase.Parameters("2")); });
		}

		[Fact]
		public void GetDataviewDataReadsTheViewItIsGiven()
		{
			// The test passes if neither call throws; nothing else is checked.
			ProcessParameters parameters = TestDatabase.Parameters("1", "dvFunds", Program.MakeLookupView("1,2"));

			new AMCSnapShotBL(TestDatabase.DataLib()).GetDataviewData(parameters);
			new FundSnapShotBL(TestDatabase.DataLib()).GetDataviewData(parameters);
		}
	}
}
