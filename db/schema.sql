-- Tables, seed data and stored procedures of the mutual fund reports, for MariaDB.
-- Company and sector names are stored encoded with Security.Encrypt, keyed by the row's CompID or
-- InduSectID text followed by FundSnapShotBL's USER_ENCRYPT_KEY; "Others" and "Unspecified" are
-- stored as plain text. The procedures read the chosen funds or AMCs from the temporary table
-- TempFundTable (column LookupID) that the data access creates.

DROP TABLE IF EXISTS Holding, Company, Sector, NewFundOffer, Allocation, SIPReturn, Benchmark, Dividend, FundNav, Fund, AMC;

CREATE TABLE AMC (AMCID INT PRIMARY KEY, AMCName VARCHAR(100), City VARCHAR(50), SetupDate DATE);
CREATE TABLE Fund (FundID INT PRIMARY KEY, AMCID INT, FundName VARCHAR(100), Category VARCHAR(30), LaunchDate DATE, MinSIPAmount DECIMAL(12,2));
CREATE TABLE FundNav (FundID INT, NavDate DATE, Nav DECIMAL(12,4));
CREATE TABLE Dividend (FundID INT, RecordDate DATE, DividendPerUnit DECIMAL(12,4));
CREATE TABLE Benchmark (BenchmarkID INT PRIMARY KEY, BenchmarkName VARCHAR(100), Return1Y DECIMAL(8,2), Return3Y DECIMAL(8,2), Return5Y DECIMAL(8,2));
CREATE TABLE SIPReturn (FundID INT, Years INT, ReturnPerc DECIMAL(8,2));
CREATE TABLE Allocation (FundID INT, EquityPerc DECIMAL(6,2), DebtPerc DECIMAL(6,2), CashPerc DECIMAL(6,2));
CREATE TABLE NewFundOffer (FundID INT, OpenDate DATE, CloseDate DATE, OfferPrice DECIMAL(12,4));
CREATE TABLE Sector (InduSectID INT PRIMARY KEY, InduSect VARCHAR(100));
CREATE TABLE Company (CompID INT PRIMARY KEY, CompShorName VARCHAR(100), InduSectID INT);
CREATE TABLE Holding (FundID INT, CompID INT, MarkValu DECIMAL(14,2), PercHold DECIMAL(6,2), AsOnDate DATE);

INSERT INTO AMC VALUES
 (1, 'Northwind Mutual Fund', 'Mumbai', '1995-06-01'),
 (2, 'Contoso Asset Management', 'Pune', '2000-02-15'),
 (3, 'Fabrikam Investments', 'Chennai', '2004-09-10');
INSERT INTO Fund VALUES
 (1, 1, 'Northwind Bluechip Fund', 'Equity', '2005-04-01', 500),
 (2, 1, 'Northwind Income Fund', 'Debt', '2008-06-15', 1000),
 (3, 2, 'Contoso Balanced Fund', 'Hybrid', '2010-01-20', 500),
 (4, 3, 'Fabrikam Tax Saver Fund', 'ELSS', '2012-03-05', 500),
 (5, 2, 'Contoso Opportunities Fund', 'Equity', '2026-12-20', 1000);
INSERT INTO FundNav VALUES
 (1, '2026-11-30', 101.2500), (1, '2026-12-11', 103.1000),
 (2, '2026-11-30', 24.5000), (2, '2026-12-11', 24.6200),
 (3, '2026-11-30', 56.7000), (3, '2026-12-11', 57.0500),
 (4, '2026-11-30', 88.0000), (4, '2026-12-11', 87.4000);
INSERT INTO Dividend VALUES
 (1, '2025-03-20', 2.5000), (1, '2026-03-19', 3.0000),
 (2, '2026-06-30', 0.4500),
 (3, '2026-09-25', 1.2000),
 (4, '2026-02-27', 1.7500);
INSERT INTO Benchmark VALUES
 (1, 'Nifty 50 TRI', 11.40, 13.25, 14.80),
 (2, 'Crisil Composite Bond Index', 7.10, 6.45, 7.05);
INSERT INTO SIPReturn VALUES (1, 3, 15.20), (2, 3, 6.90), (3, 3, 11.30), (4, 3, 16.75);
INSERT INTO Allocation VALUES (1, 95.50, 0.00, 4.50), (2, 0.00, 97.00, 3.00), (3, 62.00, 35.00, 3.00), (4, 98.00, 0.00, 2.00);
INSERT INTO NewFundOffer VALUES (5, '2026-12-01', '2026-12-15', 10.0000);
INSERT INTO Sector VALUES
 (1, '6poIuhq5Jxc='),
 (2, '5UojHHze/SCNCIGcdKSubXei6IYXDjYq'),
 (3, 'Others'),
 (4, 'Unspecified'),
 (5, 'Energy');
INSERT INTO Company VALUES
 (101, 'JxMgzEJ3KdpuQSzTMRfi2A==', 1),
 (102, 'RLxXhuPDvmrJTD/jwcfbqWu1+HyNLAC2', 2),
 (103, 'Others', 3),
 (104, 'Unspecified', 4),
 (105, 'Fabrikam Power', 5);
INSERT INTO Holding VALUES
 (1, 101, 4200000.00, 42.00, '2026-11-30'),
 (1, 102, 3100000.00, 31.00, '2026-11-30'),
 (1, 105, 1700000.00, 17.00, '2026-11-30'),
 (1, 103, 1000000.00, 10.00, '2026-11-30'),
 (3, 101, 2500000.00, 50.00, '2026-11-30'),
 (3, 104, 2500000.00, 50.00, '2026-11-30');

DROP PROCEDURE IF EXISTS GetAMCSnapAndNav;
DROP PROCEDURE IF EXISTS GetDividendHistory;
DROP PROCEDURE IF EXISTS GetFundSnapAndNav;
DROP PROCEDURE IF EXISTS GetBenchmarkReturn;
DROP PROCEDURE IF EXISTS GetSIPReturn;
DROP PROCEDURE IF EXISTS GetEquityDebtAllocation;
DROP PROCEDURE IF EXISTS GetFundSectAndComp;
DROP PROCEDURE IF EXISTS GetFundSnapShotDataWMPRO;
DROP PROCEDURE IF EXISTS GetSchemeBasketData;
DROP PROCEDURE IF EXISTS GetNewFundOffer;

DELIMITER //

-- The chosen AMCs' details, then their funds' NAVs.
CREATE PROCEDURE GetAMCSnapAndNav()
BEGIN
	SELECT a.AMCID, a.AMCName, a.City, a.SetupDate
	FROM AMC a JOIN TempFundTable t ON t.LookupID = a.AMCID
	ORDER BY a.AMCID;

	SELECT f.AMCID, f.FundID, f.FundName, n.NavDate, n.Nav
	FROM Fund f JOIN TempFundTable t ON t.LookupID = f.AMCID JOIN FundNav n ON n.FundID = f.FundID
	ORDER BY f.AMCID, f.FundID, n.NavDate;
END //

-- The chosen funds' dividends, newest first.
CREATE PROCEDURE GetDividendHistory()
BEGIN
	SELECT d.FundID, f.FundName, d.RecordDate, d.DividendPerUnit
	FROM Dividend d JOIN TempFundTable t ON t.LookupID = d.FundID JOIN Fund f ON f.FundID = d.FundID
	ORDER BY d.FundID, d.RecordDate DESC;
END //

-- The chosen funds' details, their NAV history and their minimum SIP amounts.
CREATE PROCEDURE GetFundSnapAndNav()
BEGIN
	SELECT f.FundID, f.FundName, a.AMCName, f.Category, f.LaunchDate
	FROM Fund f JOIN TempFundTable t ON t.LookupID = f.FundID JOIN AMC a ON a.AMCID = f.AMCID
	ORDER BY f.FundID;

	SELECT n.FundID, n.NavDate, n.Nav
	FROM FundNav n JOIN TempFundTable t ON t.LookupID = n.FundID
	ORDER BY n.FundID, n.NavDate;

	SELECT f.FundID, f.MinSIPAmount
	FROM Fund f JOIN TempFundTable t ON t.LookupID = f.FundID
	ORDER BY f.FundID;
END //

CREATE PROCEDURE GetBenchmarkReturn()
BEGIN
	SELECT BenchmarkName, Return1Y, Return3Y, Return5Y FROM Benchmark ORDER BY BenchmarkID;
END //

CREATE PROCEDURE GetSIPReturn()
BEGIN
	SELECT s.FundID, s.Years, s.ReturnPerc
	FROM SIPReturn s JOIN TempFundTable t ON t.LookupID = s.FundID
	ORDER BY s.FundID;
END //

CREATE PROCEDURE GetEquityDebtAllocation()
BEGIN
	SELECT al.FundID, al.EquityPerc, al.DebtPerc, al.CashPerc
	FROM Allocation al JOIN TempFundTable t ON t.LookupID = al.FundID
	ORDER BY al.FundID;
END //

-- 0 the fund's holdings by company, 1 all funds' holdings by company, 2 the fund's holdings by
-- sector, 3 all funds' holdings by sector.
CREATE PROCEDURE GetFundSectAndComp(FundID INT)
BEGIN
	SELECT h.FundID, c.CompID, c.CompShorName, c.InduSectID, s.InduSect, h.MarkValu, h.PercHold, h.AsOnDate
	FROM Holding h JOIN Company c ON c.CompID = h.CompID JOIN Sector s ON s.InduSectID = c.InduSectID
	WHERE h.FundID = FundID
	ORDER BY h.PercHold DESC;

	SELECT FundID AS FundID, c.CompID, c.CompShorName, c.InduSectID, s.InduSect, SUM(h.MarkValu) AS MarkValu,
		ROUND(100 * SUM(h.MarkValu) / (SELECT SUM(MarkValu) FROM Holding), 2) AS PercHold, MAX(h.AsOnDate) AS AsOnDate
	FROM Holding h JOIN Company c ON c.CompID = h.CompID JOIN Sector s ON s.InduSectID = c.InduSectID
	GROUP BY c.CompID, c.CompShorName, c.InduSectID, s.InduSect
	ORDER BY MarkValu DESC;

	SELECT h.FundID, s.InduSectID, s.InduSect, SUM(h.MarkValu) AS MarkValu, SUM(h.PercHold) AS PercHold, MAX(h.AsOnDate) AS AsOnDate
	FROM Holding h JOIN Company c ON c.CompID = h.CompID JOIN Sector s ON s.InduSectID = c.InduSectID
	WHERE h.FundID = FundID
	GROUP BY h.FundID, s.InduSectID, s.InduSect
	ORDER BY PercHold DESC;

	SELECT FundID AS FundID, s.InduSectID, s.InduSect, SUM(h.MarkValu) AS MarkValu,
		ROUND(100 * SUM(h.MarkValu) / (SELECT SUM(MarkValu) FROM Holding), 2) AS PercHold, MAX(h.AsOnDate) AS AsOnDate
	FROM Holding h JOIN Company c ON c.CompID = h.CompID JOIN Sector s ON s.InduSectID = c.InduSectID
	GROUP BY s.InduSectID, s.InduSect
	ORDER BY MarkValu DESC;
END //

-- The chosen funds' details with their latest NAV.
CREATE PROCEDURE GetFundSnapShotDataWMPRO()
BEGIN
	SELECT f.FundID, f.FundName, a.AMCName, f.Category, n.NavDate, n.Nav
	FROM Fund f JOIN TempFundTable t ON t.LookupID = f.FundID JOIN AMC a ON a.AMCID = f.AMCID
		JOIN FundNav n ON n.FundID = f.FundID AND n.NavDate = (SELECT MAX(m.NavDate) FROM FundNav m WHERE m.FundID = f.FundID)
	ORDER BY f.FundID;
END //

-- The chosen funds as a basket of schemes: category, minimum SIP and asset allocation.
CREATE PROCEDURE GetSchemeBasketData()
BEGIN
	SELECT f.FundID, f.FundName, f.Category, f.MinSIPAmount, al.EquityPerc, al.DebtPerc, al.CashPerc
	FROM Fund f JOIN TempFundTable t ON t.LookupID = f.FundID LEFT JOIN Allocation al ON al.FundID = f.FundID
	ORDER BY f.FundID;
END //

-- Every new fund offer.
CREATE PROCEDURE GetNewFundOffer()
BEGIN
	SELECT o.FundID, f.FundName, a.AMCName, o.OpenDate, o.CloseDate, o.OfferPrice
	FROM NewFundOffer o JOIN Fund f ON f.FundID = o.FundID JOIN AMC a ON a.AMCID = f.AMCID
	ORDER BY o.OpenDate;
END //

DELIMITER ;
