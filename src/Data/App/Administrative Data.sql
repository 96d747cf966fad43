-- Numbering data. Build: sqlite3 "Administrative Data.sqlite" < "Administrative Data.sql"
PRAGMA page_size = 512;

-- MobileSeries: first five digits of a mobile number to circle and operator (the numbers of
-- LabelTables and CodeLabelTables).
CREATE TABLE MobileSeries (series INT PRIMARY KEY, circle INT NOT NULL, operator INT NOT NULL);
INSERT INTO MobileSeries VALUES
	(98100, 5, 2),   -- Delhi, Airtel
	(98200, 15, 13), -- Mumbai, Vodafone
	(98450, 10, 2),  -- Karnataka, Airtel
	(94440, 4, 3),   -- Chennai, BSNL
	(98300, 12, 13); -- Kolkata, Vodafone

-- TrunkSeries: 10-digit series that are neither mobile nor landline, by prefix.
CREATE TABLE TrunkSeries (prefix INT PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO TrunkSeries VALUES
	(140, 'Telemarketing'),
	(1600, 'Transactional and Service Calls');

-- SenderId: SMS sender IDs to whom they stand for, keyed as CodeLocator encodes the ID
-- ('A'..'Z' = 25..0, '0'..'9' = 26..35, 'a'..'z' = 25..0, base 36).
CREATE TABLE SenderId (code INTEGER PRIMARY KEY, name TEXT NOT NULL);
WITH RECURSIVE
	ids(id, name) AS (VALUES
		('HDFCBK', 'HDFC Bank'),
		('ICICIB', 'ICICI Bank'),
		('SBIINB', 'State Bank of India'),
		('AXISBK', 'Axis Bank'),
		('AIRTEL', 'Bharti Airtel')),
	enc(id, name, pos, code) AS (
		SELECT id, name, 1, 0 FROM ids
		UNION ALL
		SELECT id, name, pos + 1, code * 36 + (SELECT CASE
			WHEN c BETWEEN 'A' AND 'Z' THEN 90 - unicode(c)
			WHEN c BETWEEN '0' AND '9' THEN unicode(c) - 22
			ELSE 122 - unicode(c) END FROM (SELECT substr(id, pos, 1) AS c))
		FROM enc WHERE pos <= length(id))
INSERT INTO SenderId SELECT code, name FROM enc WHERE pos = length(id) + 1;
