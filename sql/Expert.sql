-- Main database (Settings.mBaseExpert). Run in the new, empty database.
CREATE TABLE Parameters (
	Id int IDENTITY(1,1) PRIMARY KEY,
	Name nvarchar(100) NOT NULL,
	Value nvarchar(max)
);
CREATE TABLE Licences (
	Id int IDENTITY(1,1) PRIMARY KEY,
	Module nvarchar(100),
	[Key] nvarchar(max)
);
CREATE TABLE Employees (
	Id int IDENTITY(1,1) PRIMARY KEY,
	Name nvarchar(100),
	Surname nvarchar(100),
	Number nvarchar(50),
	Office nvarchar(100),
	ExtraHour int,
	Pause int,
	PauseFree int,
	ExitBusiness bit,
	LeaveDays nvarchar(max),
	Password nvarchar(100),
	Exempt bit
);
CREATE TABLE Cards (
	Id int IDENTITY(1,1) PRIMARY KEY,
	Number bigint,
	VirtualNumber nvarchar(50),
	Type tinyint,
	Employee int,
	LastDateTime datetime,
	LastEvent tinyint,
	UseCount int
);
CREATE TABLE Absences (
	Id int IDENTITY(1,1) PRIMARY KEY,
	Name nvarchar(100),
	Code nvarchar(50),
	Presence bit,
	[Work] bit,
	[Group] nvarchar(100),
	LeaveDays bit
);
CREATE TABLE Events (
	Id int IDENTITY(1,1) PRIMARY KEY,
	DateTime datetime,
	CardNumber bigint,
	Type tinyint,
	Employee int,
	Scanner int,
	CorDateTime int,
	CorType smallint,
	CorUser int,
	Status tinyint
);
CREATE TABLE Plans (
	Id int IDENTITY(1,1) PRIMARY KEY,
	Employee int,
	Y int,
	M int,
	D1 nvarchar(50),
	D2 nvarchar(50),
	D3 nvarchar(50),
	D4 nvarchar(50),
	D5 nvarchar(50),
	D6 nvarchar(50),
	D7 nvarchar(50),
	D8 nvarchar(50),
	D9 nvarchar(50),
	D10 nvarchar(50),
	D11 nvarchar(50),
	D12 nvarchar(50),
	D13 nvarchar(50),
	D14 nvarchar(50),
	D15 nvarchar(50),
	D16 nvarchar(50),
	D17 nvarchar(50),
	D18 nvarchar(50),
	D19 nvarchar(50),
	D20 nvarchar(50),
	D21 nvarchar(50),
	D22 nvarchar(50),
	D23 nvarchar(50),
	D24 nvarchar(50),
	D25 nvarchar(50),
	D26 nvarchar(50),
	D27 nvarchar(50),
	D28 nvarchar(50),
	D29 nvarchar(50),
	D30 nvarchar(50),
	D31 nvarchar(50),
	Equivalent nvarchar(50)
);
INSERT INTO Parameters (Name, Value) VALUES ('BaseVersion', '1.32');
