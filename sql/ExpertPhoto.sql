-- Photo database (Settings.mBaseExpertPhoto). Run in the new, empty database.
CREATE TABLE Events (
	Id int IDENTITY(1,1) PRIMARY KEY,
	DateTime datetime,
	Type tinyint,
	Scanner int,
	CardNumber bigint,
	Employee int,
	Photo varbinary(max)
);
