/*
 * Assembles the data for a fund snapshot report by running named calls on a data-access object and
 * wrapping the resulting DataSets in DataMember entries. ProcessData either hands off to
 * ProcessDataForMobility when a FundSnapShotType parameter is present, or runs a fixed sequence of
 * calls and merges their first tables into one DataSet shared by six report entries.
 * ProcessDataForMobility runs a single call chosen by a numeric type and, for types 4 and 5,
 * reshapes the holdings tables through the company-wise or sector-wise helpers. Those helpers copy
 * rows and, when the ApplicationFolder setting is not an empty string, decrypt name columns with a
 * key built from each row's ID text plus USER_ENCRYPT_KEY. The DataLib given to the constructor is
 * the only state the data calls share; CreateDALInstance builds a fresh data-access object from it
 * for each public call.
 */
using System;
using System.Data;
using System.Configuration;

using Bralerio.Shared;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// An instance holds only the DataLib and one configuration value, and every public method
    /// creates its own data-access object, so one instance can serve repeated calls.
    /// </summary>
    public class FundSnapShotBL
    {
        /// <summary>
        /// Appended to the text of a row's InduSectID or CompID to form the key for each Decrypt
        /// call in both helper methods.
        /// </summary>
        private const string USER_ENCRYPT_KEY = "<ENCRYPT_KEY_SUFFIX>";
        /// <summary>
        /// Read once per instance. The helpers compare it with "" to decide whether to decrypt. A
        /// missing setting yields null from the AppSettings indexer, and null != "" is true, so
        /// decryption also runs when the setting is absent.
        /// </summary>
        string applicationFolder = ConfigurationSettings.AppSettings["ApplicationFolder"];
        DataLib dataLibrary = null;
        #region Constructor
        /// <summary>
        /// The DataLib is kept for CreateDALInstance, which passes it to a new MFRECommonDALFactory
        /// on every call; nothing here checks it for null.
        /// </summary>
        public FundSnapShotBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reads the "dvFunds" parameter as a DataView and casts the second column of each row to
        /// int. A DBNull or non-int value there throws InvalidCastException, which the catch passes
        /// on unchanged.
        /// </summary>
        public void GetDataviewData(ProcessParameters parameters)
        {
            DataView dvFunds = null;
            dvFunds = (DataView)parameters.Item("dvFunds").Value;
            int i = 0;
            int fundID = 0;
            int count = 0;

            // The row count is taken once before the loop, so it reflects the view as it stood
            // when the method started.
            count = dvFunds.Count;
            try
            {
                for (i = 0; i < count; i++)
                {
                    fundID = (int)dvFunds[i].Row[1];
                }


            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the DataMembers for the report. With FundSnapShotType present, the result comes
        /// entirely from ProcessDataForMobility. Otherwise one DataSet is built from several named
        /// calls and exposed through six entries. Any exception is rethrown unchanged.
        /// </summary>
        public DataMembers ProcessData(ProcessParameters parameters)
        {
            DataMembers dataMembers = new DataMembers();
            DataMember dataMember = new DataMember();
            DataTable dtFundSectWise = null;

            DataTable dtAllSectWise = null;

            DataTable dtAllCompWise = null;
            DataTable dtFundCompWise = null;

            DataSet dsFundSectAndComp = null;
            DataTable dtDividendHistory = null;
            DataSet dsDividendHistory = null;
            DataSet dsSIPReturn = null;
            DataSet dsEquityDebtAllocation = null;

            DataTable dtSIPReturns = null;
            DataTable dtEquityDebtAllocation = null;
            DataSet dsFundSnapshotData = null;

            IProcessReportDataEx iProcessReportDataEx;
            ProcessParameter dbName = null;
            bool bStaticData = false;
            try
            {
                // Only the presence of FundSnapShotType is tested here, not its value. Its value
                // is read in ProcessDataForMobility, and the DataMembers that method returns
                // replace the empty instance created above, including when it returns null.
                if (parameters.Item("FundSnapShotType") != null)
                {
                    dataMembers = ProcessDataForMobility(parameters);
                }
                else
                {


                    dsFundSnapshotData = new DataSet("REFundSnapShotDataSet");
                    // Each flag guards one holdings table, so only the tables returned for the
                    // first fund in the loop are copied. Calls made for later funds still run, but
                    // their tables are not kept.
                    bool bFirstAllCompWise = false;
                    bool bFirstAllSectWise = false;

                    bool bFirstFundCompWise = false;

                    bool bFirstFundSectWise = false;

                    int j;

                    // TempFundTable must hold a DataView whose second column holds each fund's ID
                    // as a boxed int; the loop below casts it directly.
                    DataView dvFunds = (DataView)parameters.Item("TempFundTable").Value;



                    int fundID = 0;
                    int count = 0;

                    count = dvFunds.Count;
                    // When AppDBName is supplied, it is forwarded into parametersSectComp for the
                    // benchmark call and again for each per-fund call. Those calls do not use the
                    // caller's parameters object.
                    dbName = parameters.Item("AppDBName");


                    // This collection carries AppDBName and the "Nothing" entry to
                    // GetBenchmarkReturn. The loop below then clears it and refills it for each
                    // fund.
                    ProcessParameters parametersSectComp = new ProcessParameters();

                    if (dbName != null)
                        parametersSectComp.Add(new ProcessParameter("AppDBName", dbName.Value));

                    parametersSectComp.Add(new ProcessParameter("Nothing", ""));


                    // When fund performance is requested, the dividend history and holdings steps
                    // are skipped, and the DataMembers carry the static sections alone.
                    if (parameters.Item("IsFundPerformance") != null && Convert.ToBoolean(parameters.Item("IsFundPerformance").Value))
                        bStaticData = true;

                    // One data-access object serves every call in this path; the finally block
                    // drops the reference afterwards.
                    iProcessReportDataEx = CreateDALInstance();
                    // The returned DataSet becomes the container for every table added below. It
                    // must have at least two tables, because indexes 0 and 1 are renamed
                    // unconditionally and a missing table throws IndexOutOfRangeException.
                    dsFundSnapshotData = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetFundSnapAndNav");

                    dsFundSnapshotData.Tables[0].TableName = "REFundSnapShotTable";
                    dsFundSnapshotData.Tables[1].TableName = "REFundSnapNavTable";

                    // The third table is optional, so it is renamed only when present. The report
                    // can therefore receive either two or three tables from this call.
                    if (dsFundSnapshotData.Tables.Count > 2)
                        dsFundSnapshotData.Tables[2].TableName = "REFundMinSipTable";


                    // Benchmark returns are fetched with parametersSectComp rather than the
                    // caller's parameters. The dtDividendHistory variable is reused here and later
                    // holds the GetDividendHistory table.
                    dsDividendHistory = iProcessReportDataEx.ProcessReportDataEx(parametersSectComp, "GetBenchmarkReturn");
                    // Copy is needed because a DataTable can belong to only one DataSet. Adding
                    // the original table, still owned by dsDividendHistory, to dsFundSnapshotData
                    // would throw ArgumentException.
                    dtDividendHistory = dsDividendHistory.Tables[0].Copy();
                    dtDividendHistory.TableName = "REBenchmarkReturnsTable";
                    dsFundSnapshotData.Tables.Add(dtDividendHistory);


                    // Only the first table of the SIP return result is kept. It is copied for the
                    // same ownership reason before being renamed and added.
                    dsSIPReturn = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetSIPReturn");
                    dtSIPReturns = dsSIPReturn.Tables[0].Copy();
                    dtSIPReturns.TableName = "RESIPReturnsTable";
                    dsFundSnapshotData.Tables.Add(dtSIPReturns);

                    // The equity and debt allocation result follows the same pattern: its first
                    // table is copied, renamed and added.
                    dsEquityDebtAllocation = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetEquityDebtAllocation");
                    dtEquityDebtAllocation = dsEquityDebtAllocation.Tables[0].Copy();
                    dtEquityDebtAllocation.TableName = "REEquityDebtAllocationTable";
                    dsFundSnapshotData.Tables.Add(dtEquityDebtAllocation);






                    if (!bStaticData)
                    {
                        // Dividend history uses the caller's parameters. Only its first table is
                        // kept, and it is added under DividendHistoryTable.
                        dsDividendHistory = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetDividendHistory");

                        dtDividendHistory = dsDividendHistory.Tables[0].Copy();
                        dtDividendHistory.TableName = "DividendHistoryTable";
                        dsFundSnapshotData.Tables.Add(dtDividendHistory);


                        // One GetFundSectAndComp call is made per row of dvFunds, in view order.
                        // Because of the flags above, the first row decides which holdings tables
                        // end up in the report.
                        for (j = 0; j < count; j++)
                        {
                            fundID = (int)dvFunds[j].Row[1];

                            // Clearing removes the benchmark entries and the previous fund's
                            // entries. Each call then receives exactly FundID, IsMobi and, when
                            // supplied, AppDBName.
                            parametersSectComp.Clear();
                            parametersSectComp.Add(new ProcessParameter("FundID", fundID));

                            // Only a value that converts to 1 sends IsMobi 1. A value of 0 or 2
                            // sends 0, and a missing parameter or a non-numeric text such as "yes"
                            // throws inside the try and also sends 0.
                            try
                            {
                                if (Convert.ToInt32(parameters.Item("IsMobi").Value) == 1)
                                {
                                    parametersSectComp.Add(new ProcessParameter("IsMobi", 1));
                                }
                                else
                                {
                                    parametersSectComp.Add(new ProcessParameter("IsMobi", 0));
                                }
                            }
                            catch
                            {
                                parametersSectComp.Add(new ProcessParameter("IsMobi", 0));
                            }


                            if (dbName != null)
                                parametersSectComp.Add(new ProcessParameter("AppDBName", dbName.Value));

                            // The result must hold at least four tables: index 0 fund
                            // company-wise, 1 all company-wise, 2 fund sector-wise and 3 all
                            // sector-wise, matching the renames below.
                            dsFundSectAndComp = iProcessReportDataEx.ProcessReportDataEx(parametersSectComp, "GetFundSectAndComp");


                            if (!bFirstFundCompWise)
                            {

                                dtFundCompWise = dsFundSectAndComp.Tables[0].Copy();
                                bFirstFundCompWise = true;
                            }
                            if (!bFirstAllSectWise)
                            {
                                dtAllSectWise = dsFundSectAndComp.Tables[3].Copy();
                                bFirstAllSectWise = true;
                            }
                            if (!bFirstAllCompWise)
                            {
                                dtAllCompWise = dsFundSectAndComp.Tables[1].Copy();
                                bFirstAllCompWise = true;
                            }

                            if (!bFirstFundSectWise)
                            {
                                dtFundSectWise = dsFundSectAndComp.Tables[2].Copy();
                                bFirstFundSectWise = true;
                            }
                        }

                        // These four tables are assigned only inside the loop. When dvFunds has no
                        // rows they stay null, the renames throw NullReferenceException, and the
                        // outer catch rethrows it.
                        dtFundCompWise.TableName = "REFundSnapCompWiseTable";
                        dtAllCompWise.TableName = "AllCompWiseTable";

                        dtFundSectWise.TableName = "REFundSnapSectorTable";
                        dtAllSectWise.TableName = "AllSectWiseTable";

                        // The four holdings tables are appended after the dividend history table,
                        // each under the name the report reads.
                        dsFundSnapshotData.Tables.Add(dtFundCompWise);
                        dsFundSnapshotData.Tables.Add(dtAllCompWise);

                        dsFundSnapshotData.Tables.Add(dtFundSectWise);
                        dsFundSnapshotData.Tables.Add(dtAllSectWise);
                    }

                    // Every entry points at the same DataSet and differs only in ReportName and
                    // ReportObjectType: one Table entry for the main report, then five Chart
                    // entries.
                    if (dsFundSnapshotData.Tables.Count != 0)
                    {
                        dataMember.DataSource = dsFundSnapshotData;
                        dataMember.ReportName = "MainReport";
                        dataMember.ReportObjectType = ReportObjectType.Table;
                        dataMembers.Add(dataMember);

                        // A new DataMember is created for each entry. Reusing the previous object
                        // would only change the one already added and add the same reference
                        // again.
                        dataMember = new DataMember();
                        dataMember.DataSource = dsFundSnapshotData;
                        dataMember.ReportName = "SnapshotNavChart";
                        dataMember.ReportObjectType = ReportObjectType.Chart;
                        dataMembers.Add(dataMember);

                        dataMember = new DataMember();
                        dataMember.DataSource = dsFundSnapshotData;
                        dataMember.ReportName = "SnapShotCompWise_050407";
                        dataMember.ReportObjectType = ReportObjectType.Chart;
                        dataMembers.Add(dataMember);

                        dataMember = new DataMember();
                        dataMember.DataSource = dsFundSnapshotData;
                        dataMember.ReportName = "SnapShotCompwiseChart_050407";
                        dataMember.ReportObjectType = ReportObjectType.Chart;
                        dataMembers.Add(dataMember);

                        dataMember = new DataMember();
                        dataMember.DataSource = dsFundSnapshotData;
                        dataMember.ReportName = "SnapShotSectwise_050407";
                        dataMember.ReportObjectType = ReportObjectType.Chart;
                        dataMembers.Add(dataMember);

                        dataMember = new DataMember();
                        dataMember.DataSource = dsFundSnapshotData;
                        dataMember.ReportName = "snapShotSectwiseChart_050407";
                        dataMember.ReportObjectType = ReportObjectType.Chart;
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
                iProcessReportDataEx = null;
            }
            // In the mobility path this can be null, because ProcessDataForMobility returns null
            // when its call yields no tables.
            return dataMembers;
        }
        


        #region Create Instance
        /// <summary>
        /// Builds a new factory around the stored DataLib and returns the object it gives for
        /// MFRECommon._Process. Factory exceptions are rethrown unchanged, and the factory
        /// reference is released in finally.
        /// </summary>
        private IProcessReportDataEx CreateDALInstance()
        {
            MFRECommonDALFactory objectFactory = null;
            try
            {
                objectFactory = new MFRECommonDALFactory(dataLibrary);
                return objectFactory.GetMFRECommonDAL(MFRECommon._Process);
            }
            catch
            {
                throw;
            }
            finally
            {
                objectFactory = null;
            }

        }
        #endregion
            /// <summary>
            /// Runs one named call chosen by FundSnapShotType and wraps the result in a single
            /// DataMember with no ReportName set. Types 1 and 2 both run GetFundSnapAndNav. A type
            /// outside 1 to 8 leaves dsResultSet null, so the Tables check below throws
            /// NullReferenceException.
            /// </summary>
            public DataMembers ProcessDataForMobility(ProcessParameters parameters)
            {
                DataMembers dataMembers = null;
                DataMember dataMember = null;
                int iFundSnapShotType;
                DataSet dsResultSet = null;
                IProcessReportDataEx iProcessReportDataEx;
                DataSet dsFundSectCompDataSet = null;
                DataView dvFunds = null;
                try
                {
                    // The value is converted with Convert.ToInt32, so "4" and 4 both give 4, while
                    // non-numeric text throws FormatException before any call is made.
                    iFundSnapShotType = Convert.ToInt32(parameters.Item("FundSnapShotType").Value);

                    iProcessReportDataEx = CreateDALInstance();
                    switch (iFundSnapShotType)
                    {
                        case 1:
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetFundSnapAndNav");
                            break;
                        case 2:
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetFundSnapAndNav");
                            break;
                        case 3:
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetBenchmarkReturn");
                            break;
                        case 4:
                            // The fund ID is read from the first row of the view's underlying
                            // table, not the view itself, so view sorting or filtering does not
                            // change which fund is used. An empty table throws
                            // IndexOutOfRangeException.
                            dvFunds = (DataView)parameters.Item("TempFundTable").Value;
                            // FundID is added to the caller's own parameters object, so the entry
                            // remains there after this method returns.
                            parameters.Add(new ProcessParameter("FundID", dvFunds.Table.Rows[0]["LookupID"]));
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetFundSectAndComp");
                            // The raw four-table result is reduced to the two company-wise tables;
                            // the sector-wise tables in it are discarded.
                            dsFundSectCompDataSet = GetCompanyWiseAssetAllocationTables(dsResultSet);
                            break;
                        case 5:
                            dvFunds = (DataView)parameters.Item("TempFundTable").Value;
                            parameters.Add(new ProcessParameter("FundID", dvFunds.Table.Rows[0]["LookupID"]));
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetFundSectAndComp");
                            // The raw four-table result is reduced to the two sector-wise tables
                            // from indexes 2 and 3.
                            dsFundSectCompDataSet = GetSectorWiseAssetAllocationTables(dsResultSet);
                            break;
                        case 6:
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetFundSnapShotDataWMPRO");
                            break;
                        case 7:
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetSchemeBasketData");
                            break;
                        case 8:
                            dsResultSet = iProcessReportDataEx.ProcessReportDataEx(parameters, "GetNewFundOffer");
                            break;
                    }

                    // A DataMembers object is created only when the call returned at least one
                    // table; otherwise the method returns null to ProcessData.
                    if (dsResultSet.Tables.Count > 0)
                    {
                        dataMembers = new DataMembers();
                        dataMember = new DataMember();

                        // Types 4 and 5 expose the reshaped two-table DataSet. Every other type
                        // exposes the data-access result as returned.
                        if(iFundSnapShotType == 5 || iFundSnapShotType == 4)
                            dataMember.DataSource = dsFundSectCompDataSet;
                        else
                            dataMember.DataSource = dsResultSet;
                        dataMembers.Add(dataMember);
                    }

                    return dataMembers;
                }
                catch
                {
                    throw;
                }
                finally
                {
                }
            }
            /// <summary>
            /// Turns tables 2 (fund sector) and 3 (all sector) into REFundSnapSectorTable and
            /// AllSectWiseTable, decoding InduSect when decoding is enabled. Both input tables must
            /// have at least six columns.
            /// </summary>
            public DataSet GetSectorWiseAssetAllocationTables(DataSet fundSnapShot)
            {
                DataTable dtFundSectWise = null;
                DataTable dtAllSectWise = null;
                DataTable dtDecFundSnapSectorWise = null;
                DataTable dtDecAllSectWise = null;
                DataRow drFundSectWise = null;
                DataRow drAllSectWise = null;
                Security objectEncrypt = null;
                DataSet dsSectorWise = null;
                try
                {
                    dsSectorWise = new DataSet();
                    // Clone copies the schema without rows. The rows are then added by position,
                    // so columns 0 to 5 must line up with the source order.
                    dtFundSectWise = fundSnapShot.Tables[2].Clone();
                    dtAllSectWise = fundSnapShot.Tables[3].Clone();

                    foreach (DataRow drow in fundSnapShot.Tables[2].Rows)
                    {
                        dtFundSectWise.Rows.Add(drow[0], drow[1], drow[2], drow[3], drow[4], drow[5]);
                    }

                    foreach (DataRow drow in fundSnapShot.Tables[3].Rows)
                    {
                        dtAllSectWise.Rows.Add(drow[0], drow[1], drow[2], drow[3], drow[4], drow[5]);
                    }

                    // Decoding depends only on this configuration value. When it is "", the copied
                    // tables are returned with their stored names unchanged.
                    if (applicationFolder != "")
                    {
                        // The decoded rows set only FundID, PercHold, AsOnDate, MarkValu and
                        // InduSect by name. Any other column, such as InduSectID, takes its column
                        // default in the output.
                        dtDecFundSnapSectorWise = dtFundSectWise.Clone();
                        dtDecAllSectWise = dtAllSectWise.Clone();

                        objectEncrypt = new Security();
                        foreach (DataRow drow in dtFundSectWise.Rows)
                        {
                            drFundSectWise = dtDecFundSnapSectorWise.NewRow();
                            drFundSectWise["FundID"] = drow["FundID"];
                            drFundSectWise["PercHold"] = drow["PercHold"];
                            drFundSectWise["AsOnDate"] = drow["AsOnDate"];
                            drFundSectWise["MarkValu"] = drow["MarkValu"];

                            // "Others" rows are copied as stored. Other rows are decrypted with a
                            // key made from the row's InduSectID text followed by
                            // USER_ENCRYPT_KEY; for InduSectID 17 the key starts with "17".
                            if (drow["InduSect"].ToString() != "Others")   //Hardcoded for 'Others' (MF Industry)
                            {
                                try
                                {
                                    drFundSectWise["InduSect"] = objectEncrypt.Decrypt(drow["InduSectID"].ToString() + USER_ENCRYPT_KEY, drow["InduSect"].ToString());
                                }
                                catch
                                {
                                    drFundSectWise["InduSect"] = drow["InduSect"];
                                }
                            }
                            else
                                drFundSectWise["InduSect"] = drow["InduSect"];


                            dtDecFundSnapSectorWise.Rows.Add(drFundSectWise);
                        }

                        foreach (DataRow drow in dtAllSectWise.Rows)
                        {
                            drAllSectWise = dtDecAllSectWise.NewRow();
                            drAllSectWise["FundID"] = drow["FundID"];
                            drAllSectWise["PercHold"] = drow["PercHold"];
                            drAllSectWise["MarkValu"] = drow["MarkValu"];
                            drAllSectWise["AsOnDate"] = drow["AsOnDate"];

                            // The all-sector table also passes "Unspecified" through unchanged, in
                            // addition to "Others".
                            if (drow["InduSect"].ToString() != "Others" && drow["InduSect"].ToString() != "Unspecified")   //Hardcoded for 'Others' and 'Unspecified' (MF Industry)
                            {
                                try
                                {
                                    drAllSectWise["InduSect"] = objectEncrypt.Decrypt(drow["InduSectID"].ToString() + USER_ENCRYPT_KEY, drow["InduSect"].ToString());
                                }
                                catch
                                {
                                    drAllSectWise["InduSect"] = drow["InduSect"];
                                }
                            }
                            else
                                drAllSectWise["InduSect"] = drow["InduSect"];

                            dtDecAllSectWise.Rows.Add(drAllSectWise);
                        }

                        // These are the same names ProcessData gives the sector tables, so the
                        // report finds them under one name whichever path produced them.
                        dtDecFundSnapSectorWise.TableName = "REFundSnapSectorTable";
                        dtDecAllSectWise.TableName = "AllSectWiseTable";
                        dsSectorWise.Tables.Add(dtDecFundSnapSectorWise);
                        dsSectorWise.Tables.Add(dtDecAllSectWise);

                    }
                    else
                    {
                        // Without decoding, the positional copies are returned under the same
                        // table names the decoded path uses.
                        dtFundSectWise.TableName = "REFundSnapSectorTable";
                        dtAllSectWise.TableName = "AllSectWiseTable";

                        dsSectorWise.Tables.Add(dtFundSectWise);
                        dsSectorWise.Tables.Add(dtAllSectWise);
                    }

                    return dsSectorWise;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    dtFundSectWise = null;
                    dtAllSectWise = null;
                    dtDecFundSnapSectorWise = null;
                    dtDecAllSectWise = null;
                    drFundSectWise = null;
                    drAllSectWise = null;
                    objectEncrypt = null;
                }
            }
            /// <summary>
            /// Works like the sector-wise helper on tables 0 and 1, which must each have at least
            /// eight columns. CompShorName and InduSect are decrypted separately, with keys built
            /// from CompID and InduSectID.
            /// </summary>
            public DataSet GetCompanyWiseAssetAllocationTables(DataSet fundSnapShot)
            {
                DataTable dtFundCompWise = null;
                DataTable dtAllCompWise = null;
                DataTable dtDecFundSnapCompWise = null;
                DataTable dtDecAllCompWise = null;
                DataRow drFundCompWise = null;
                DataRow drAllCompWise = null;
                Security objectEncrypt = null;
                DataSet dsCompanyWise = null;
                try
                {
                    dsCompanyWise = new DataSet();
                    dtFundCompWise = fundSnapShot.Tables[0].Clone();
                    dtAllCompWise = fundSnapShot.Tables[1].Clone();

                    foreach (DataRow drow in fundSnapShot.Tables[0].Rows)
                    {
                        // Eight values are copied by position. A source table with fewer columns
                        // throws IndexOutOfRangeException from the row indexer.
                        dtFundCompWise.Rows.Add(drow[0], drow[1], drow[2], drow[3], drow[4], drow[5], drow[6], drow[7]);
                    }

                    foreach (DataRow drow in fundSnapShot.Tables[1].Rows)
                    {
                        dtAllCompWise.Rows.Add(drow[0], drow[1], drow[2], drow[3], drow[4], drow[5], drow[6], drow[7]);
                    }

                    if (applicationFolder != "")
                    {
                        dtDecFundSnapCompWise = dtFundCompWise.Clone();
                        dtDecAllCompWise = dtAllCompWise.Clone();

                        objectEncrypt = new Security();
                        foreach (DataRow drow in dtFundCompWise.Rows)
                        {
                            // The decoded rows set FundID, MarkValu, PercHold, AsOnDate,
                            // CompShorName and InduSect. CompID, InduSectID and any other column
                            // take their column defaults.
                            drFundCompWise = dtDecFundSnapCompWise.NewRow();
                            drFundCompWise["FundID"] = drow["FundID"];
                            drFundCompWise["MarkValu"] = drow["MarkValu"];
                            drFundCompWise["PercHold"] = drow["PercHold"];
                            drFundCompWise["AsOnDate"] = drow["AsOnDate"];

                            // Each column is decrypted on its own, so a failed CompShorName
                            // decryption does not stop InduSect from being decoded for the same
                            // row.
                            if (drow["CompShorName"].ToString() != "Others")   //Hardcoded for 'Others' (MF Industry)
                            {
                                try
                                {
                                    drFundCompWise["CompShorName"] = objectEncrypt.Decrypt(drow["CompID"].ToString() + USER_ENCRYPT_KEY, drow["CompShorName"].ToString());
                                }
                                catch
                                {
                                    drFundCompWise["CompShorName"] = drow["CompShorName"];
                                }
                            }
                            else
                                drFundCompWise["CompShorName"] = drow["CompShorName"];

                            if (drow["InduSect"].ToString() != "Others")   //Hardcoded for 'Others' (MF Industry)
                            {
                                try
                                {
                                    drFundCompWise["InduSect"] = objectEncrypt.Decrypt(drow["InduSectID"].ToString() + USER_ENCRYPT_KEY, drow["InduSect"].ToString());
                                }
                                catch
                                {
                                    drFundCompWise["InduSect"] = drow["InduSect"];
                                }
                            }
                            else
                                drFundCompWise["InduSect"] = drow["InduSect"];

                            dtDecFundSnapCompWise.Rows.Add(drFundCompWise);
                        }

                        foreach (DataRow drow in dtAllCompWise.Rows)
                        {
                            drAllCompWise = dtDecAllCompWise.NewRow();
                            drAllCompWise["FundID"] = drow["FundID"];
                            drAllCompWise["MarkValu"] = drow["MarkValu"];
                            drAllCompWise["PercHold"] = drow["PercHold"];
                            drAllCompWise["AsOnDate"] = drow["AsOnDate"];


                            // For the all-company table, "Others" and "Unspecified" are passed
                            // through unchanged for both CompShorName and InduSect.
                            if (drow["CompShorName"].ToString() != "Others" && drow["CompShorName"].ToString() != "Unspecified")   //Hardcoded for 'Others' and Unspecified' (MF Industry)
                            {
                                try
                                {
                                    drAllCompWise["CompShorName"] = objectEncrypt.Decrypt(drow["CompID"].ToString() + USER_ENCRYPT_KEY, drow["CompShorName"].ToString());
                                }
                                catch
                                {
                                    drAllCompWise["CompShorName"] = drow["CompShorName"];
                                }
                            }
                            else
                                drAllCompWise["CompShorName"] = drow["CompShorName"];

                            if (drow["InduSect"].ToString() != "Others" && drow["InduSect"].ToString() != "Unspecified")   //Hardcoded for 'Others' and Unspecified' (MF Industry)
                            {
                                try
                                {
                                    drAllCompWise["InduSect"] = objectEncrypt.Decrypt(drow["InduSectID"].ToString() + USER_ENCRYPT_KEY, drow["InduSect"].ToString());
                                }
                                catch
                                {
                                    drAllCompWise["InduSect"] = drow["InduSect"];
                                }
                            }
                            else
                                drAllCompWise["InduSect"] = drow["InduSect"];
                            dtDecAllCompWise.Rows.Add(drAllCompWise);
                        }

                        // These names match the ones ProcessData gives the company-wise tables, so
                        // either path yields tables under the same names.
                        dtDecFundSnapCompWise.TableName = "REFundSnapCompWiseTable";
                        dtDecAllCompWise.TableName = "AllCompWiseTable";
                        dsCompanyWise.Tables.Add(dtDecFundSnapCompWise); //adding table to the dataset
                        dsCompanyWise.Tables.Add(dtDecAllCompWise); //adding table to the dataset
                    }
                    else
                    {
                        dtFundCompWise.TableName = "REFundSnapCompWiseTable";
                        dtAllCompWise.TableName = "AllCompWiseTable";

                        dsCompanyWise.Tables.Add(dtFundCompWise);
                        dsCompanyWise.Tables.Add(dtAllCompWise);
                    }

                    return dsCompanyWise;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    dtFundCompWise = null;
                    dtAllCompWise = null;
                    dtDecFundSnapCompWise = null;
                    dtDecAllCompWise = null;
                    drFundCompWise = null;
                    drAllCompWise = null;
                    objectEncrypt = null;
                }
            }
        #endregion
    }
}
