/*
 * xUnit tests that run FundSnapShotBL against the test database and check which DataMembers and
 * result tables each FundSnapShotType gives. With no type, the full snapshot returns six members
 * that share one DataSet. IsFundPerformance keeps only the six static tables. Types 4 and 5 return
 * one member holding the company-wise or sector-wise pair of tables. Each mobility type returns
 * one member whose first table carries its procedure's result. The expected values are the rows
 * stored for the fund IDs passed in TempFundTable.
 */
using System;
using System.Data;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Bralerio.Shared.Report;
using Xunit;

namespace Bralerio.Tests
{
	public class FundSnapShotTests
	{
		/// <summary>
		/// These are the members' ReportName values in order, joined by commas with no spaces. The
		/// comparison is exact, so case counts, as in the lowercase first letter of the last name.
		/// </summary>
		private const string CHART_NAMES = "MainReport,SnapshotNavChart,SnapShotCompWise_050407,SnapShotCompwiseChart_050407,SnapShotSectwise_050407,snapShotSectwiseChart_050407";
		/// <summary>
		/// The tables that both the full and the fund-performance results start with, in this
		/// order.
		/// </summary>
		private const string STATIC_TABLES = "REFundSnapShotTable,REFundSnapNavTable,REFundMinSipTable,REBenchmarkReturnsTable,RESIPReturnsTable,REEquityDebtAllocationTable";

		/// <summary>
		/// Assert.Same checks reference identity, so every member must point at the very same
		/// DataSet instance, not a copy. The set is returned only after the name order has also
		/// matched.
		/// </summary>
		private static DataSet SingleDataSource(DataMembers dataMembers)
		{
			string names = "";
			foreach (DataMember dataMember in dataMembers)
			{
				Assert.Same(dataMembers[0].DataSource, dataMember.DataSource);
				names += (names == "" ? "" : ",") + dataMember.ReportName;
			}
			Assert.Equal(CHART_NAMES, names);
			return dataMembers[0].DataSource;
		}

		private static string TableNames(DataSet dataSet)
		{
			string names = "";
			foreach (DataTable table in dataSet.Tables)
				names += (names == "" ? "" : ",") + table.TableName;
			return names;
		}

		[Fact]
		public void FullSnapshotHoldsEverySectionOfTheChosenFunds()
		{
			DataMembers dataMembers = new FundSnapShotBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1,3"));

			DataSet dataSet = SingleDataSource(dataMembers);
			// The full snapshot adds dividend history, then the company-wise pair, then the
			// sector-wise pair after the static tables.
			Assert.Equal(STATIC_TABLES + ",DividendHistoryTable,REFundSnapCompWiseTable,AllCompWiseTable,REFundSnapSectorTable,AllSectWiseTable", TableNames(dataSet));
			Assert.Equal("1,3", TestDatabase.Column(dataSet.Tables["REFundSnapShotTable"], "FundID"));
			// Fund 1 has two dividend rows and fund 3 has one, which gives "1,1,3".
			Assert.Equal("1,1,3", TestDatabase.Column(dataSet.Tables["DividendHistoryTable"], "FundID"));
			// The IDs are expected in the order the procedure returns them, which is not sorted.
			Assert.Equal("101,102,105,103", TestDatabase.Column(dataSet.Tables["REFundSnapCompWiseTable"], "CompID"));
			Assert.Equal("1,2,5,3", TestDatabase.Column(dataSet.Tables["REFundSnapSectorTable"], "InduSectID"));
		}

		[Fact]
		public void FundPerformanceHoldsTheStaticSectionsAlone()
		{
			DataMembers dataMembers = new FundSnapShotBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1,3", "IsFundPerformance", "true"));

			DataSet dataSet = SingleDataSource(dataMembers);
			Assert.Equal(STATIC_TABLES, TableNames(dataSet));
			Assert.Equal("1,3", TestDatabase.Column(dataSet.Tables["RESIPReturnsTable"], "FundID"));
		}

		[Fact]
		public void CompanyWiseAllocationDecodesNamesAndPassesTheRestThrough()
		{
			DataMembers dataMembers = new FundSnapShotBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1", "FundSnapShotType", "4"));

			// Type 4 gives exactly one member, where the full snapshot gives six.
			Assert.Single(dataMembers);
			DataSet dataSet = dataMembers[0].DataSource;
			Assert.Equal("REFundSnapCompWiseTable,AllCompWiseTable", TableNames(dataSet));
			Assert.Equal("Northwind Bank,Contoso Infotech,Fabrikam Power,Others", TestDatabase.Column(dataSet.Tables[0], "CompShorName"));
			Assert.Equal("Banking,Information Technology,Energy,Others", TestDatabase.Column(dataSet.Tables[0], "InduSect"));
			// The all-holdings table has an "Unspecified" row that the snapshot table lacks.
			Assert.Equal("Northwind Bank,Contoso Infotech,Unspecified,Fabrikam Power,Others", TestDatabase.Column(dataSet.Tables[1], "CompShorName"));
		}

		[Fact]
		public void SectorWiseAllocationDecodesNamesAndKeepsMarketValues()
		{
			DataMembers dataMembers = new FundSnapShotBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1", "FundSnapShotType", "5"));

			Assert.Single(dataMembers);
			DataSet dataSet = dataMembers[0].DataSource;
			Assert.Equal("REFundSnapSectorTable,AllSectWiseTable", TableNames(dataSet));
			Assert.Equal("Banking,Information Technology,Energy,Others", TestDatabase.Column(dataSet.Tables[0], "InduSect"));
			Assert.Equal("Banking,Information Technology,Unspecified,Energy,Others", TestDatabase.Column(dataSet.Tables[1], "InduSect"));
			// Column compares Convert.ToString text, so the two decimal places are part of the
			// expected values.
			Assert.Equal("6700000.00,3100000.00,2500000.00,1700000.00,1000000.00", TestDatabase.Column(dataSet.Tables[1], "MarkValu"));
		}

		/// <summary>
		/// Each row gives a type, the column to read and its expected values. Type 8 yields one
		/// fund name even though two IDs are passed.
		/// </summary>
		[Theory]
		[InlineData(1, "FundID", "1,3")]
		[InlineData(2, "FundID", "1,3")]
		[InlineData(3, "BenchmarkName", "Nifty 50 TRI,Crisil Composite Bond Index")]
		[InlineData(6, "Nav", "103.1000,57.0500")]
		[InlineData(7, "EquityPerc", "95.50,62.00")]
		[InlineData(8, "FundName", "Contoso Opportunities Fund")]
		public void MobilitySectionsReturnTheirProceduresResult(int fundSnapShotType, string column, string values)
		{
			// The type is passed as an int, not as text as the command-line driver would pass it.
			DataMembers dataMembers = new FundSnapShotBL(TestDatabase.DataLib()).ProcessData(TestDatabase.Parameters("1,3", "FundSnapShotType", fundSnapShotType));

			Assert.Single(dataMembers);
			Assert.Equal(values, TestDatabase.Column(dataMembers[0].DataSource.Tables[0], column));
		}
	}
}
