-- LocationPin: STD (trunk) code of a landline, its city and state. Build: sqlite3 Items.sqlite < Items.sql
PRAGMA page_size = 512;
CREATE TABLE LocationPin (code INT PRIMARY KEY, city TEXT NOT NULL, state TEXT NOT NULL);
INSERT INTO LocationPin VALUES
	(11, 'New Delhi', 'Delhi'),
	(22, 'Mumbai', 'Maharashtra'),
	(33, 'Kolkata', 'West Bengal'),
	(44, 'Chennai', 'Tamil Nadu'),
	(80, 'Bengaluru', 'Karnataka'),
	(141, 'Jaipur', 'Rajasthan'),
	(522, 'Lucknow', 'Uttar Pradesh');
