/*
 * Exposes a SQL Server CLR table-valued function that reads secRMM event rows from one of several
 * source layouts, chosen by the database name argument, and expands each row into a wide set of
 * parsed columns. InitMethod picks a query for the named source and runs it over the context
 * connection. It buffers each row's id, time, computer and message text as a secRMMEvent in an
 * ArrayList, which SQL Server then enumerates. For each buffered item SQL Server calls FillRow,
 * which passes the fields to ProcessEventRecord so the secRMMParsing library can build an event
 * object. FillRow then copies that object's ordered column list into its out parameters, clipping
 * lengths with GetValue. When no event object is produced, every text column is returned as "?".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using secRMMParsing;

public class secRMMSQLTableValuedFunction
{
    /// <summary>
    /// One buffered source row, holding the four columns every query returns plus a flag for the
    /// OperationsManagerAC source. FillRow casts each enumerated object back to this type.
    /// </summary>
    public class secRMMEvent
    {
        public SqlInt32 EventId;
        public SqlDateTime CreationDateTime;
        public SqlString EventMachine;
        /// <summary>
        /// Raw message text from the fourth query column, whatever that column is called in the
        /// source; FillRow hands it to the parser as the event message.
        /// </summary>
        public SqlString String01;
        /// <summary>
        /// Set by InitMethod to true only when the table type equals the OperationsManagerAC code.
        /// </summary>
        public bool IsOperationsManagerAC;

        /// <summary>
        /// Stores the arguments unchanged; no validation is done, so SqlString or SqlInt32 values
        /// may still be Null here.
        /// </summary>
        public secRMMEvent(SqlInt32 EventId_in, SqlDateTime CreationDateTime_in, SqlString EventMachine_in, SqlString String01_in, bool boolIsOperationsManagerAC_in)
        {
            EventId = EventId_in;
            CreationDateTime = CreationDateTime_in;
            EventMachine = EventMachine_in;
            String01 = String01_in;
            IsOperationsManagerAC = boolIsOperationsManagerAC_in;
        }

    };

    /// <summary>
    /// The TableDefinition columns must match FillRow's out parameters after obj, in the same order
    /// and with compatible types, because SQL Server binds them by position. Name is the T-SQL
    /// function name, and FillRowMethodName ties each row to FillRow. DataAccess = Read is what
    /// allows InitMethod to query through the context connection.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction
        (DataAccess = DataAccessKind.Read, TableDefinition =
        "EventId int, " +
        "Event nvarchar(64), " +
        "Time datetime, " +
        "Computer nvarchar(448), " +
        "UserName nvarchar(448), " +
        "UserSID nvarchar(448), " +
        "Drive nvarchar(448), " +
        "Volume nvarchar(448), " +
        "DeviceDescription nvarchar(448), " +
        "SerialNumber nvarchar(448), " +
        "Model nvarchar(448), " +
        "InternalID nvarchar(448), " + 
        "TargetFile nvarchar(448), " +
        "SourceFile nvarchar(448), " +
        "SourceFileSize nvarchar(448), " +
        "SourceFileLastWrite nvarchar(448), " +

        "ProgramName nvarchar(448), " +
        "ProgramPID nvarchar(448), " +
        "Message nvarchar(4000), " +

        "PropertyName nvarchar(448), " +
        "PropertyAction nvarchar(448), " +
        "PropertyValue nvarchar(448), " +
        "PreviousPropertyValue nvarchar(448), " +
        "PropertyTarget nvarchar(448), " +
        "PropertyOperationStatus nvarchar(448), " +
        "AdditionalProgramInfo nvarchar(4000) ",

        Name = "secRMMSQLTableValuedFunction", FillRowMethodName = "FillRow")]
    public static IEnumerable InitMethod(string stringDatabaseName_in, bool BooleanConvertDateTimeToLocal_in)
    {

        // Parenthesised list appended as the IN clause of the OperationsManagerAC,
        // OperationsManagerDW and Standalone queries; the ConfigurationManager query filters on
        // message type and component instead.
        string stringEventNumbers =
            "(400, 403, 401, 402, 500, 501, 502, 503, 504, 505, \r\n" +
            "       506, 507, 508, 509, 510, 511, 512, 513, 514, 515,       \r\n" +
            "       600, 601, \r\n" +
            "       300, 301, 302, 303, 304, 305, 306, 307, 308, 309, 700, 701, 800,801, 802,\r\n" +
            "       803, 804, 805, 806, 807, 808, 809, 810, 811,\r\n" +
            "       812, 813,\r\n" +
            "       900, 901)"; // Event 200 is not included (no complete data)

        // If the name matches none of the branches below, stringQuery stays null and intTableType
        // stays 0, which is the same value as the OperationsManagerDW code.
        string stringQuery = null;
        int intTableType = 0;

        // Of these four codes, only the comparison with the OperationsManagerAC code affects the
        // output, through the flag stored in each secRMMEvent.
        int intTableTypeOperationsManagerAC = 1;
        int intTableTypeOperationsManagerDW = 0;
        int intTableTypeConfigurationManager = 3;
        int intTableTypeStandalone = 2;



        // String.Compare with ignoreCase true matches the whole name regardless of letter case, so
        // "operationsmanagerac" selects this branch too.
        if (String.Compare(stringDatabaseName_in, "OperationsManagerAC", true) == 0)
        {
            intTableType = intTableTypeOperationsManagerAC;
            // Every query must return event id, time, computer and message at ordinals 0 to 3 in
            // that order, because the reader below reads them by position, not by name.
            stringQuery = "SELECT EventId, CreationTime, EventMachine, String01 FROM  AdtServer.dvAll5 where EventId in " + stringEventNumbers;
        }
        else if (String.Compare(stringDatabaseName_in, "OperationsManagerDW", true) == 0)
        {
            intTableType = intTableTypeOperationsManagerDW;
            stringQuery =
                "SELECT Event.vEvent.EventDisplayNumber, \r\n" +
                "                 Event.vEvent.DateTime, \r\n" +
                "                 vEventLoggingComputer.ComputerName, \r\n" +
                "                 Event.vEventDetail.RenderedDescription\r\n" +
                "            FROM Event.vEvent INNER JOIN\r\n" +
                "                vEventLoggingComputer ON \r\n" +
                "                Event.vEvent.LoggingComputerRowId = vEventLoggingComputer.EventLoggingComputerRowId \r\n" +
                "            INNER JOIN\r\n" +
                "                Event.vEventDetail ON Event.vEvent.EventOriginId = Event.vEventDetail.EventOriginId \r\n" +
                "            where vEvent.EventDisplayNumber in " + stringEventNumbers;

        }
        else if (String.Compare(stringDatabaseName_in, "ConfigurationManager", true) == 0)
        {
            intTableType = intTableTypeConfigurationManager;
            // The correlated FOR XML PATH('') subquery joins all insertion strings of a record
            // into one value, and STUFF with a length of 0 inserts an empty string, leaving that
            // value unchanged. The WHERE test on ins.InsStrIndex = 0 keeps only messages that have
            // an insertion string at index 0.
            stringQuery = "select stat.MessageID, stat.Time, stat.MachineName, stuff((select '' + stat2.InsStrValue from vStatusMessageInsStrs " +
                "AS stat2 where stat2.RecordID = stat.RecordID for xml path('')), 1,0,'') from vStatusMessages AS stat LEFT OUTER JOIN " +
                "vStatusMessageInsStrs AS ins ON stat.RecordID = ins.RecordID where (stat.MessageType = 768 AND stat.Component = N'secRMM') " +
                "and ins.InsStrIndex=0";
        }
        else if (String.Compare(stringDatabaseName_in, "Standalone", true) == 0 || String.Compare(stringDatabaseName_in, "secRMMDatabase", true) == 0)
        {
            intTableType = intTableTypeStandalone;
            stringQuery = 
                "SELECT EventID, \r\n" +
                "                     TimeGenerated, \r\n" +
                "                     ComputerName, \r\n" +
                "                     Message\r\n" +
                "            FROM secRMMTable\r\n" +
                "            WHERE EventID in " + stringEventNumbers;
        }

        // All rows are collected here, so the reader and the context connection are closed before
        // SQL Server starts enumerating the list and calling FillRow.
        ArrayList arraylistSecRMMEvents = new ArrayList();

        // A context connection runs the query on the calling session's own connection, so the
        // table and view names resolve in whatever database the function is called from.
        using (SqlConnection sqlconnection = new SqlConnection("context connection=true"))
        {
            sqlconnection.Open();
            using (SqlCommand sqlcommand = new SqlCommand(stringQuery, sqlconnection))
            {
                using (SqlDataReader sqldatareader = sqlcommand.ExecuteReader())
                {
                    // These fixed ordinals are the reason every query lists its four columns in
                    // the same order.
                    int intIndexEventId = 0;
                    int intIndexTime = 1;
                    int intIndexComputer = 2;
                    int intIndexMessage = 3;

                    while (sqldatareader.Read())
                    {
                        SqlInt32 sqlInt32Id;
                        SqlDateTime sqlDateTimeCreationDate;
                        SqlString sqlstringComputer;
                        SqlString sqlstringMessage;

                        // GetInt32 requires column 0 to be a non-NULL int; a NULL or another
                        // integer type makes the reader throw, which stops the whole function.
                        sqlInt32Id = sqldatareader.GetInt32(intIndexEventId);

                        // GetDateTime likewise needs a non-NULL datetime value in column 1.
                        sqlDateTimeCreationDate = sqldatareader.GetDateTime(intIndexTime);
                        if (BooleanConvertDateTimeToLocal_in)
                        {
                            // The reader returns a DateTime of unspecified kind, which
                            // TimeZone.ToLocalTime treats as UTC and shifts by the server's
                            // offset. For example, 10:00 on a server at UTC+2 becomes 12:00.
                            sqlDateTimeCreationDate = (SqlDateTime)TimeZone.CurrentTimeZone.ToLocalTime(sqlDateTimeCreationDate.Value);
                        }

                        // GetSqlString returns SqlString.Null for a NULL column instead of
                        // throwing; the NULL is carried into FillRow.
                        sqlstringComputer = sqldatareader.GetSqlString(intIndexComputer);
                        sqlstringMessage = sqldatareader.GetSqlString(intIndexMessage);

                        secRMMEvent secrmmevent = new secRMMEvent(sqlInt32Id, sqlDateTimeCreationDate, sqlstringComputer, sqlstringMessage,
                            intTableType == intTableTypeOperationsManagerAC);

                        arraylistSecRMMEvents.Add(secrmmevent);
                    }
                }
            }
        }
        arraylistSecRMMEvents.TrimToSize();
        return arraylistSecRMMEvents;
    }


    /// <summary>
    /// Runs once per buffered item. The first block assigns every out parameter, as C# requires
    /// before the method returns; this also sets the values a row keeps if mapping stops partway.
    /// </summary>
    public static void FillRow(Object obj,
        out SqlInt32 EventId,
        out SqlChars Event,
        out SqlDateTime Time,
        out SqlChars Computer,
        out SqlChars UserName,
        out SqlChars UserSID,
        out SqlChars Drive,
        out SqlChars Volume,
        out SqlChars DeviceDescription,
        out SqlChars SerialNumber,
        out SqlChars Model,
        out SqlChars InternalID,
        out SqlChars TargetFile,
        out SqlChars SourceFile,
        out SqlChars SourceFileSize,
        out SqlChars SourceFileLastWrite,
        out SqlChars ProgramName,
        out SqlChars ProgramPID,
        out SqlChars Message,
        out SqlChars PropertyName,
        out SqlChars PropertyAction,
        out SqlChars PropertyValue,
        out SqlChars PreviousPropertyValue,
        out SqlChars PropertyTarget,
        out SqlChars PropertyOperationStatus,
        out SqlChars AdditionalProgramInfo)

    {
        // obj is always an item from InitMethod's list, so this cast expects a secRMMEvent.
        secRMMEvent sre = (secRMMEvent)obj;

        secRMMEventBaseClass sreb = null;

        EventId = sre.EventId;

        Event = null;
        // Placeholder time; it is replaced with the buffered event time once the parser returns an
        // object.
        Time = new SqlDateTime(DateTime.Now);
        Computer = null;
        UserName = null;
        UserSID = null;
        Drive = null;
        Volume = null;
        DeviceDescription = null;
        SerialNumber = null;
        Model = null;
        InternalID = null;
        TargetFile = null;
        SourceFile = null;
        SourceFileSize = null;
        SourceFileLastWrite = null;
        ProgramName = null;
        ProgramPID = null;
        Message = null;
        PropertyName = null;
        PropertyAction = null;
        PropertyValue = null;
        PreviousPropertyValue = null;
        PropertyTarget = null;
        PropertyOperationStatus = null;

        AdditionalProgramInfo = null;

        // Cursor into the parser's column list. Each GetValue call reads the entry at this
        // position and moves it forward by one.
        int intIndex = 0;
        
        try
        {
            // Casting a Null SqlString or SqlDateTime to string or DateTime throws. The catch
            // below then ends processing with sreb still null, so the row is filled with "?".
            sreb = ProcessEventRecord((int)sre.EventId, (DateTime)sre.CreationDateTime, (string)sre.EventMachine, (string)sre.String01);
            
            if (sreb != null)
            {
                // List position 0 is the event name and position 1 is the time, which is skipped;
                // the remaining positions follow TableDefinition from Computer onward. A column is
                // read only if the list reaches it, and the rest become empty strings rather than
                // NULL. For example, a five-entry list fills Event, Computer, UserName and
                // UserSID, and leaves Drive through AdditionalProgramInfo empty.
                List<string> lstColumnValues = sreb.ListColumValues;
                    // An empty list makes this index throw; because sreb is not null, the row
                    // keeps the defaults set above, meaning NULL text columns and the current
                    // time.
                    Event = new SqlChars(lstColumnValues[intIndex++]);
                    // Uses the buffered time, already converted to local time if requested,
                    // instead of the list's own time entry, which the next line skips.
                    Time = sre.CreationDateTime;
                    intIndex++;  // Time
                    if (intIndex < lstColumnValues.Count)
                    {
                        Computer = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        Computer = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        string strUserName = GetValue(ref intIndex, lstColumnValues, 448);
                        // A user value that trims to just ", SID:" is treated as having no user
                        // name and produces an empty column.
                        if (strUserName.Trim() == ", SID:")
                        {
                            UserName = new SqlChars("");
                        }
                        else
                        {
                            UserName = new SqlChars(strUserName);
                        }
                    }
                    else
                    {
                        UserName = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        UserSID = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        UserSID = new SqlChars("");
                    }


                    if (intIndex < lstColumnValues.Count)
                    {
                        Drive = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        Drive = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        Volume = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        Volume = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        DeviceDescription = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        DeviceDescription = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        SerialNumber = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        SerialNumber = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        string strModel = GetValue(ref intIndex, lstColumnValues, 448);
                        // Removes trailing whitespace and then one trailing comma, so "Model 7,  "
                        // becomes "Model 7".
                        strModel = strModel.TrimEnd();
                        if (strModel.EndsWith(","))
                        {
                            strModel = strModel.Substring(0, strModel.Length - 1);
                        }
                        Model = new SqlChars(strModel);
                    }
                    else
                    {
                        Model = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        InternalID = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        InternalID = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                    TargetFile = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        TargetFile = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                    SourceFile = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        SourceFile = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                    SourceFileSize = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        SourceFileSize = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                    SourceFileLastWrite = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        SourceFileLastWrite = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                    ProgramName = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        ProgramName = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        string strProgramPID;
                        strProgramPID = GetValue(ref intIndex, lstColumnValues, 448);

                        // Strips trailing non-digit characters until the last character is a digit
                        // or one character remains. "1234)." becomes "1234", "abc" becomes "a",
                        // and an empty string stays empty.
                        if (strProgramPID.Length > 0)
                        {
                            Char c = strProgramPID.Substring(strProgramPID.Length - 1)[0];

                            while (strProgramPID.Length > 1 && !Char.IsDigit(c))
                            {
                                strProgramPID = strProgramPID.Substring(0, strProgramPID.Length - 1);
                                c = strProgramPID.Substring(strProgramPID.Length - 1)[0];
                            }
                        }
                        ProgramPID = new SqlChars(strProgramPID);
                    }
                    else
                    {
                        ProgramPID = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        // Message and AdditionalProgramInfo are clipped at 4000 characters to fit
                        // their nvarchar(4000) columns; the other parsed columns are clipped at
                        // 448.
                        Message = new SqlChars(GetValue(ref intIndex, lstColumnValues, 4000));
                    }
                    else
                    {
                        Message = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        PropertyName = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        PropertyName = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        PropertyAction = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        PropertyAction = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        PropertyValue = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        PropertyValue = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        PreviousPropertyValue = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        PreviousPropertyValue = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        PropertyTarget = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        PropertyTarget = new SqlChars("");
                    }
                    if (intIndex < lstColumnValues.Count)
                    {
                        PropertyOperationStatus = new SqlChars(GetValue(ref intIndex, lstColumnValues, 448));
                    }
                    else
                    {
                        PropertyOperationStatus = new SqlChars("");
                    }                  
                    if (intIndex < lstColumnValues.Count)
                    {
                        AdditionalProgramInfo = new SqlChars(GetValue(ref intIndex, lstColumnValues, 4000));
                    }
                    else
                    {
                        AdditionalProgramInfo = new SqlChars("");
                    }

            }
        }
        catch (Exception exc)
        {
            // Any exception ends mapping at the column where it occurred. Columns already assigned
            // keep their parsed values, and the remaining columns keep the defaults from the start
            // of the method.
            string strMessage = exc.Message;
        }
        // Reached when the parser returned null or a cast failed before sreb was set. EventId
        // keeps the source id, Time becomes the current time, and every text column becomes "?".
        if (sreb == null)
        {
            Event = new SqlChars("?");
            Time = new SqlDateTime(DateTime.Now);
            Computer = new SqlChars("?");

            UserName = new SqlChars("?");
            UserSID = new SqlChars("?");
            Drive = new SqlChars("?");
            Volume = new SqlChars("?");
            DeviceDescription = new SqlChars("?");
            SerialNumber = new SqlChars("?");
            Model = new SqlChars("?");
            InternalID = new SqlChars("?");
            TargetFile = new SqlChars("?");
            SourceFile = new SqlChars("?");
            SourceFileSize = new SqlChars("?");
            SourceFileLastWrite = new SqlChars("?");
            ProgramName = new SqlChars("?");
            ProgramPID = new SqlChars("?");
            Message = new SqlChars("?");
            PropertyName = new SqlChars("?");
            PropertyAction = new SqlChars("?");
            PropertyValue = new SqlChars("?");
            PreviousPropertyValue = new SqlChars("?");
            PropertyTarget = new SqlChars("?");
            PropertyOperationStatus = new SqlChars("?");
            AdditionalProgramInfo = new SqlChars("?");
        }
    }
    /// <summary>
    /// Returns the entry at the cursor and advances the cursor by one, whether or not the value is
    /// clipped. A value longer than the limit is cut to its first characters; for example, 500
    /// characters with a limit of 448 keeps the first 448. Each entry must be non-null, because its
    /// Length is read.
    /// </summary>
    static string GetValue(ref int intIndex_in, List<string> List_in, int intMaxLength_in)
    {
        string stringValue = List_in[intIndex_in++];
        if (stringValue.Length > intMaxLength_in)
        {
            stringValue = stringValue.Substring(0, intMaxLength_in);
        }

        return(stringValue);
    }
    /// <summary>
    /// Wraps secRMMEventBaseClass.CreateEventRecord so that any exception it throws becomes a null
    /// result, which FillRow turns into a row of "?" columns.
    /// </summary>
    static secRMMEventBaseClass ProcessEventRecord(Int64 longId_in, DateTime DateTimeCreated_in, string stringMachineName_in, string stringMessage_in)
    {
        secRMMEventBaseClass sreb = null;

        try
        {
            sreb = secRMMEventBaseClass.CreateEventRecord(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
        }
        catch (Exception excError)
        {
            string strError = "ProcessEventRecord: Exception\n" + excError.Message + "\nEvent ID: " + longId_in.ToString() + ", Date: " + DateTimeCreated_in.ToString() + ", Computer: " + stringMachineName_in;
            if (excError.Message == "Object reference not set to an instance of an object.")
            {
                strError = strError + "\n";
                strError = strError + "Check that  is installed on " + stringMachineName_in + ".";
            }
        }
        return (sreb);
    }
};
