/*
 * Runs secRMMSQLTableValuedFunction as SQL Server would: rows are inserted into the PostgreSQL
 * database that SECRMM_CONTEXT_CONNECTION names, InitMethod reads them for a given database
 * layout, and FillRow turns each event into 26 columns. Each test uses a machine name made unique
 * by a GUID, selects only its own rows by that name and deletes them in finally, so runs sharing
 * the database keep apart. The three layouts are one table, one audit view, and a warehouse whose
 * event, detail and computer rows are linked by a row id.
 */
using System;
using System.Linq;
using Npgsql;
using Xunit;
using static EventMessages;

// The function as SQL Server calls it: InitMethod reads the rows through the context connection
// (the stand-in database of stubs/), then FillRow gives the columns of each.
public class TableValuedFunctionTests
{
    /// <summary>
    /// Opens a fresh connection for each statement and binds the values positionally to $1, $2 and
    /// on, in the order given.
    /// </summary>
    static void Execute(string stringSql_in, params object[] objectsValues_in)
    {
        using (NpgsqlConnection npgsqlconnection = new NpgsqlConnection(Environment.GetEnvironmentVariable("SECRMM_CONTEXT_CONNECTION")))
        {
            npgsqlconnection.Open();
            using (NpgsqlCommand npgsqlcommand = new NpgsqlCommand(stringSql_in, npgsqlconnection))
            {
                foreach (object objectValue in objectsValues_in)
                {
                    npgsqlcommand.Parameters.Add(new NpgsqlParameter { Value = objectValue });
                }
                npgsqlcommand.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Writes the event in the layout that InitMethod reads for that database name; any other name
    /// writes nothing.
    /// </summary>
    static void PutEvent(string stringDatabaseName_in, int intEventId_in, string stringMachine_in, string stringMessage_in)
    {
        switch (stringDatabaseName_in)
        {
            case "Standalone":
                Execute("INSERT INTO secRMMTable VALUES ($1, $2, $3, $4)", intEventId_in, m_DateTimeGenerated, stringMachine_in, stringMessage_in);
                break;
            case "OperationsManagerAC":
                Execute("INSERT INTO AdtServer.dvAll5 VALUES ($1, $2, $3, $4)", intEventId_in, m_DateTimeGenerated, stringMachine_in, stringMessage_in);
                break;
            case "OperationsManagerDW":
                // One random id links the three warehouse rows: the computer and detail rows are
                // keyed by it, and the event row refers to it twice.
                int intRowId = Random.Shared.Next();
                Execute("INSERT INTO vEventLoggingComputer VALUES ($1, $2)", intRowId, stringMachine_in);
                Execute("INSERT INTO Event.vEventDetail VALUES ($1, $2)", intRowId, stringMessage_in);
                Execute("INSERT INTO Event.vEvent VALUES ($1, $2, $3, $4)", intEventId_in, m_DateTimeGenerated, intRowId, intRowId);
                break;
        }
    }

    /// <summary>
    /// Clears every layout whichever one was used; detail and event rows are found through
    /// vEventLoggingComputer, so that table is emptied last.
    /// </summary>
    static void RemoveEvents(string stringMachine_in)
    {
        Execute("DELETE FROM secRMMTable WHERE ComputerName = $1", stringMachine_in);
        Execute("DELETE FROM AdtServer.dvAll5 WHERE EventMachine = $1", stringMachine_in);
        Execute("DELETE FROM Event.vEventDetail WHERE EventOriginId IN (SELECT EventLoggingComputerRowId FROM vEventLoggingComputer WHERE ComputerName = $1)", stringMachine_in);
        Execute("DELETE FROM Event.vEvent WHERE LoggingComputerRowId IN (SELECT EventLoggingComputerRowId FROM vEventLoggingComputer WHERE ComputerName = $1)", stringMachine_in);
        Execute("DELETE FROM vEventLoggingComputer WHERE ComputerName = $1", stringMachine_in);
    }

    static secRMMSQLTableValuedFunction.secRMMEvent ReadSingleEvent(string stringDatabaseName_in, bool boolConvertDateTimeToLocal_in, string stringMachine_in)
    {
        // Fails unless exactly one row of InitMethod's result has this machine.
        return Assert.Single(secRMMSQLTableValuedFunction.InitMethod(stringDatabaseName_in, boolConvertDateTimeToLocal_in)
            .Cast<secRMMSQLTableValuedFunction.secRMMEvent>(), sre => sre.EventMachine.Value == stringMachine_in);
    }

    [Theory]
    [InlineData("Standalone")]
    [InlineData("OperationsManagerAC")]
    [InlineData("OperationsManagerDW")]
    public void InitMethodThenFillRowGivesTheColumnsOfEachListedEvent(string stringDatabaseName_in)
    {
        string stringMachine = "PC-" + Guid.NewGuid().ToString("N");
        try
        {
            PutEvent(stringDatabaseName_in, 401, stringMachine, Write(m_stringSource, m_stringProgram));
            // Id 200 is not listed, so InitMethod should leave this row out and Assert.Single
            // still sees one event.
            PutEvent(stringDatabaseName_in, 200, stringMachine, Write(m_stringSource, m_stringProgram));

            string[] stringsRow = FillRow(ReadSingleEvent(stringDatabaseName_in, false, stringMachine));

            // FillRow puts the id first, so every parsed column sits one index later than in
            // ListColumValues: target file at 12, PID at 17.
            Assert.Equal("401|WRITE STARTED|2026-12-01 09:30:00|" + stringMachine + "|CONTOSO\\alice|S-1-5-21-1001|F:|128MB|DataTraveler 2.0|32PAN18JZ8Q|USB DISK 2.0|USBSTOR\\DISK&VEN_KINGSTON|" +
                "F:\\report.docx|C:\\Users\\alice\\report.docx|1024|12/01/2026 09:29:00|C:\\Windows\\explorer.exe|4242||||||||", string.Join("|", stringsRow));
        }
        finally
        {
            RemoveEvents(stringMachine);
        }
    }

    [Fact]
    public void ConvertDateTimeToLocalTurnsTheStoredUtcTimeIntoLocalTime()
    {
        string stringMachine = "PC-" + Guid.NewGuid().ToString("N");
        // TZ is saved for finally; ClearCachedData makes TimeZoneInfo re-read the local zone after
        // TZ changes.
        string stringTimeZone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            PutEvent("Standalone", 400, stringMachine, Online(m_stringUser, ""));

            Assert.Equal(m_DateTimeGenerated, ReadSingleEvent("Standalone", false, stringMachine).CreationDateTime.Value);
            // With conversion on, the stored time is read as UTC; in this zone local time is nine
            // hours later.
            Assert.Equal(m_DateTimeGenerated.AddHours(9), ReadSingleEvent("Standalone", true, stringMachine).CreationDateTime.Value);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", stringTimeZone);
            TimeZoneInfo.ClearCachedData();
            RemoveEvents(stringMachine);
        }
    }

    [Fact]
    public void FillRowCleansTheEmptyUserTheModelCommaAndThePidTail()
    {
        // The device line gets a trailing comma after the model, the user line is empty, and the
        // PID ends with a period.
        string stringMessage = Lines("secRMM: WRITE STARTED", m_stringDevice.Replace("USB DISK 2.0", "USB DISK 2.0,"), "Status: Allowed", "Target File: F:\\report.docx",
            m_stringSource, "User: , SID:", "Program: C:\\Windows\\explorer.exe, PID: 4242.");

        string[] stringsRow = FillRow(new secRMMSQLTableValuedFunction.secRMMEvent(401, m_DateTimeGenerated, "PC-1", stringMessage, false));

        // Column 4 is user, 10 model, 17 PID.
        Assert.Equal("", stringsRow[4]);
        Assert.Equal("USB DISK 2.0", stringsRow[10]);
        Assert.Equal("4242", stringsRow[17]);
    }

    [Fact]
    public void FillRowGivesARowOfQuestionMarksWhenTheMessageIsTooShortToParse()
    {
        // A message of just the header line is too short to parse.
        string[] stringsRow = FillRow(new secRMMSQLTableValuedFunction.secRMMEvent(401, m_DateTimeGenerated, "PC-1", "secRMM: WRITE STARTED", false));

        Assert.Equal("401", stringsRow[0]);
        Assert.Equal("?", stringsRow[1]);
        // From column 3 on every value is a question mark, the machine included though it was
        // supplied; column 2, the time, is not checked.
        Assert.All(stringsRow.Skip(3), stringColumn => Assert.Equal("?", stringColumn));
    }
}
