-- Stand-in database schema: the tables that secRMMSQLTableValuedFunction.InitMethod's queries read,
-- with only the columns they name. Names are unquoted, so PostgreSQL folds them as it folds the queries.
-- (The ConfigurationManager query is T-SQL that PostgreSQL cannot parse; it gets no tables here.)

-- Standalone and secRMMDatabase
CREATE TABLE IF NOT EXISTS secRMMTable (EventID integer, TimeGenerated timestamp, ComputerName text, Message text);

-- OperationsManagerAC
CREATE SCHEMA IF NOT EXISTS AdtServer;
CREATE TABLE IF NOT EXISTS AdtServer.dvAll5 (EventId integer, CreationTime timestamp, EventMachine text, String01 text);

-- OperationsManagerDW
CREATE SCHEMA IF NOT EXISTS Event;
CREATE TABLE IF NOT EXISTS Event.vEvent (EventDisplayNumber integer, DateTime timestamp, LoggingComputerRowId integer, EventOriginId integer);
CREATE TABLE IF NOT EXISTS Event.vEventDetail (EventOriginId integer, RenderedDescription text);
CREATE TABLE IF NOT EXISTS vEventLoggingComputer (EventLoggingComputerRowId integer, ComputerName text);
