-- FIPS: short (service) code and what it reaches. Build: sqlite3 Layout.xml < Layout.sql
PRAGMA page_size = 512;
CREATE TABLE FIPS (code INT PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO FIPS VALUES
	(100, 'Police'),
	(101, 'Fire'),
	(102, 'Ambulance'),
	(112, 'Emergency'),
	(139, 'Railway Enquiry'),
	(1930, 'Cyber Crime Helpline');
