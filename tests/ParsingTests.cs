/*
 * Exercises secRMMParsing as a library: CreateEventRecord picks an event class from the id,
 * ListColumValues holds the 25 parsed columns, and Output renders them as CSV, XML or HTML with
 * all or only the relevant columns. Create fixes the generated time and machine, so expected
 * strings can hold them literally. The column indexes the tests rely on are 0 event name, 1 time,
 * 2 machine, 3 and 4 user and SID, 5 to 10 device, 11 to 14 target, source, size and last write
 * time, 15 and 16 program and PID, 18 to 24 property columns, and 24 additional info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using secRMMParsing;
using Xunit;
using static EventMessages;

// The secRMMParsing classes as a library: CreateEventRecord, Output, and the rules that split a message.
public class ParsingTests
{
    /// <summary>
    /// CreateEventRecord gives null for an unlisted id, as the test at 203 expects, so Parse only
    /// suits listed ids.
    /// </summary>
    static secRMMEventBaseClass Create(long longEventId_in, string stringMessage_in)
    {
        return secRMMEventBaseClass.CreateEventRecord(longEventId_in, m_DateTimeGenerated, "PC-1", stringMessage_in);
    }

    static List<string> Parse(long longEventId_in, string stringMessage_in)
    {
        return Create(longEventId_in, stringMessage_in).ListColumValues;
    }

    /// <summary>
    /// Joins intCount_in columns from intFirst_in with bars, so an empty column shows as two
    /// adjacent bars or a trailing bar.
    /// </summary>
    static string Columns(List<string> listColumnValues_in, int intFirst_in, int intCount_in)
    {
        return string.Join("|", listColumnValues_in.GetRange(intFirst_in, intCount_in));
    }

    /// <summary>
    /// Each pair is an event id and the class CreateEventRecord should choose; 500 and the
    /// hexadecimal id share one class, as do 600 and 601.
    /// </summary>
    public static IEnumerable<object[]> ListedEventIds()
    {
        object[][] objectsIds = {
            new object[] { 400L, "secRMMEventOnline" }, new object[] { 403L, "secRMMEventOffline" },
            new object[] { 401L, "secRMMEventWriteStart" }, new object[] { 402L, "secRMMEventWriteCompleted" },
            new object[] { 500L, "secRMMEventUserAuthorizationFailed" }, new object[] { 0xC00001F4L, "secRMMEventUserAuthorizationFailed" },
            new object[] { 501L, "secRMMEventProgramAuthorizationFailed" }, new object[] { 502L, "secRMMEventSerialNumberAuthorizationFailedWrite" },
            new object[] { 503L, "secRMMEventUnknownSourceFailed" }, new object[] { 504L, "secRMMEventSourceDirectoryAuthorizationFailed" },
            new object[] { 505L, "secRMMEventSourceFileExtensionAuthorizationFailed" }, new object[] { 506L, "secRMMEventInternalIdAuthorizationFailed" },
            new object[] { 507L, "secRMMEventSerialNumberAuthorizationFailedOnline" }, new object[] { 508L, "secRMMEventInternalIdAuthorizationFailedOnline" },
            new object[] { 509L, "secRMMEventUserIdAuthorizationFailedOnline" }, new object[] { 510L, "secRMMEventBlockCdDvdWritesFailedOnline" },
            new object[] { 511L, "secRMMEventBlockCdDvdWritesFailedWrite" }, new object[] { 512L, "secRMMEventAllowBitLockerOnlyAuthorizationFailedOnline" },
            new object[] { 513L, "secRMMEventAllowBitLockerOnlyAuthorizationFailedWrite" }, new object[] { 514L, "secRMMEventBlockProgramsOnDevice" },
            new object[] { 515L, "secRMMEventAllowRMSFilesOnly" }, new object[] { 600L, "secRMMEventLicensing" }, new object[] { 601L, "secRMMEventLicensing" },
            new object[] { 700L, "secRMMEventSetProperty" }, new object[] { 701L, "secRMMEventConfiguration" },
            new object[] { 900L, "secRMMEventMDMApplicationInstalled" }, new object[] { 901L, "secRMMEventMDMApplicationUnInstalled" } };
        foreach (object[] objects in objectsIds)
        {
            yield return objects;
        }
        // Both ranges are inclusive; the null test uses 310 and 814, one past each end.
        for (long l = 300; l <= 309; l++)
        {
            yield return new object[] { l, "secRMMEventExternal" };
        }
        for (long l = 800; l <= 813; l++)
        {
            yield return new object[] { l, "secRMMEventSafeCopy" };
        }
    }

    [Theory]
    [MemberData(nameof(ListedEventIds))]
    public void CreateEventRecordGivesTheClassOfEachListedEventId(long longEventId_in, string stringClassName_in)
    {
        // One write-shaped message serves every id, so each class must accept it whatever its own
        // event type.
        string stringMessage = Write(m_stringSource, m_stringProgram, "Message line", "Additional Event Info: none");

        secRMMEventBaseClass sreb = Create(longEventId_in, stringMessage);

        Assert.Equal(stringClassName_in, sreb.GetClassName());
        // Every class yields the same 25 columns, filled or empty.
        Assert.Equal(25, sreb.ListColumValues.Count);
    }

    [Theory]
    [InlineData(200)]
    [InlineData(310)]
    [InlineData(814)]
    public void CreateEventRecordGivesNullForAnIdOutsideTheList(long longEventId_in)
    {
        Assert.Null(Create(longEventId_in, Write(m_stringSource, m_stringProgram)));
    }

    /// <summary>
    /// AllColumns keeps all 25 values, so an online event ends with 14 empty columns (14 commas);
    /// OnlyRelevantColumns stops after InternalID. A value holding a comma is quoted with its inner
    /// quotes doubled, and the space after the label's colon stays in the value.
    /// </summary>
    [Theory]
    [InlineData("AllColumns", "", "ONLINE,12/01/2026 09:30:00,PC-1,CONTOSO\\alice,S-1-5-21-1001,F:,128MB,DataTraveler 2.0,32PAN18JZ8Q,USB DISK 2.0,USBSTOR\\DISK&VEN_KINGSTON,,,,,,,,,,,,,,")]
    [InlineData("OnlyRelevantColumns", "", "ONLINE,12/01/2026 09:30:00,PC-1,CONTOSO\\alice,S-1-5-21-1001,F:,128MB,DataTraveler 2.0,32PAN18JZ8Q,USB DISK 2.0,USBSTOR\\DISK&VEN_KINGSTON")]
    [InlineData("AllColumns", "Additional SmartPhone Info: \"iPhone\" 15, 128GB", "ONLINE,12/01/2026 09:30:00,PC-1,CONTOSO\\alice,S-1-5-21-1001,F:,128MB,DataTraveler 2.0,32PAN18JZ8Q,USB DISK 2.0,USBSTOR\\DISK&VEN_KINGSTON,,,,,,,,,,,,,,\" \"\"iPhone\"\" 15, 128GB\"")]
    public void OutputCsvJoinsTheColumnsAndQuotesAValueWithASeparator(string stringColumns_in, string stringAdditionalInfo_in, string stringExpected_in)
    {
        secRMMEventBaseClass sreb = Create(400, Online(m_stringUser, stringAdditionalInfo_in));

        // The tests pass the format as both CSV and csv.
        Assert.Equal(stringExpected_in, sreb.Output(stringColumns_in, "CSV"));
    }

    /// <summary>
    /// XML wraps one element per column in a secRMMEvent element named by class; HTML gives three
    /// header lines, then one row per column; both escape the ampersand. Counts: AllColumns XML 1 +
    /// 25 + 1 = 27, relevant 1 + 11 + 1 = 13; HTML 3 + 25 = 28 and 3 + 11 = 14.
    /// </summary>
    [Theory]
    [InlineData("xml", "AllColumns", "  <secRMMEvent class=\"secRMMEventOnline\">\n    <Event>ONLINE</Event>\n",
        "    <InternalID>USBSTOR\\DISK&amp;VEN_KINGSTON</InternalID>\n    <TargetFile></TargetFile>\n", 27)]
    [InlineData("xml", "OnlyRelevantColumns", "  <secRMMEvent class=\"secRMMEventOnline\">\n    <Event>ONLINE</Event>\n",
        "    <InternalID>USBSTOR\\DISK&amp;VEN_KINGSTON</InternalID>\n  </secRMMEvent>\n", 13)]
    [InlineData("html", "AllColumns", "<tr>\n<th colspan=\"2\" bgcolor=\"\">secRMMEventOnline</th>\n</tr>\n<tr><td>Event</td><td>ONLINE</td></tr>\n",
        "<tr><td>InternalID</td><td>USBSTOR\\DISK&amp;VEN_KINGSTON</td></tr>\n<tr><td>TargetFile</td><td></td></tr>\n", 28)]
    [InlineData("html", "OnlyRelevantColumns", "<tr>\n<th colspan=\"2\" bgcolor=\"\">secRMMEventOnline</th>\n</tr>\n<tr><td>Event</td><td>ONLINE</td></tr>\n",
        "<tr><td>InternalID</td><td>USBSTOR\\DISK&amp;VEN_KINGSTON</td></tr>\n", 14)]
    public void OutputXmlAndHtmlNameAndEscapeEachColumn(string stringFormat_in, string stringColumns_in, string stringStart_in, string stringPart_in, int intLines_in)
    {
        secRMMEventBaseClass sreb = Create(400, Online(m_stringUser, ""));

        string stringOutput = sreb.Output(stringColumns_in, stringFormat_in);

        Assert.StartsWith(stringStart_in, stringOutput);
        Assert.Contains(stringPart_in, stringOutput);
        // Splitting on newlines gives one more piece than there are newlines, so this counts the
        // newline characters.
        Assert.Equal(intLines_in, stringOutput.Split('\n').Length - 1);
    }

    /// <summary>
    /// For each failed-write id the message line must stay among the relevant columns, directly
    /// after program and PID.
    /// </summary>
    [Theory]
    [InlineData(500, "Authorized Users List: CONTOSO\\bob")]
    [InlineData(501, "Authorized Programs List: C:\\Windows\\notepad.exe")]
    [InlineData(502, "Authorized Serial Numbers List: 000111")]
    [InlineData(504, "Authorized Source Directories List: C:\\Public")]
    [InlineData(505, "Authorized File Extensions List: .txt")]
    [InlineData(506, "Authorized Internal IDs List: USBSTOR\\Y")]
    [InlineData(511, "Authorized Serial Numbers List: 000111")]
    [InlineData(513, "Encrypt the device with BitLocker")]
    [InlineData(515, "Only RMS protected files")]
    public void OnlyRelevantColumnsKeepTheMessageLineThatAFailedWriteCarries(long longEventId_in, string stringMessageLine_in)
    {
        string stringOutput = Create(longEventId_in, Write(m_stringSource, m_stringProgram, stringMessageLine_in)).Output("OnlyRelevantColumns", "csv");

        // The leading comma and the program and PID fix the message line's place right after them.
        Assert.Contains(",C:\\Windows\\explorer.exe,4242," + stringMessageLine_in, stringOutput);
    }

    [Fact]
    public void OnlyRelevantColumnsOfASafeCopyEventKeepItsUserAndProgram()
    {
        // A safe-copy message has no device line; its second line is the message text, and the
        // relevant columns are event, time, machine, user, SID, program, PID and message.
        string stringOutput = Create(800, Lines("secRMM: SAFECOPY", "Copy done", m_stringUser, m_stringProgram)).Output("OnlyRelevantColumns", "csv");

        Assert.Equal("SAFECOPY,12/01/2026 09:30:00,PC-1,CONTOSO\\alice,S-1-5-21-1001,C:\\Windows\\explorer.exe,4242,Copy done", stringOutput);
    }

    /// <summary>
    /// The cases are a doubled comma after the volume, a drive name without a colon (to which the
    /// expected value adds one), a line with no InternalID, and a bare none, which leaves all six
    /// columns empty.
    /// </summary>
    [Theory]
    [InlineData("Drive: F:, Volume: Data,, Desc: DataTraveler 2.0, SerialNumber: 32PAN, Model: USB DISK 2.0, InternalID: USBSTOR\\X", "F:|Data|DataTraveler 2.0|32PAN|USB DISK 2.0|USBSTOR\\X")]
    [InlineData("Drive: Apple iPhone, Volume: Internal Storage, Desc: iPhone, SerialNumber: 00008030, Model: iPhone 12, InternalID: WPD\\X", "Apple iPhone:|Internal Storage|iPhone|00008030|iPhone 12|WPD\\X")]
    [InlineData("Drive: F:, Volume: 128MB, Desc: DataTraveler 2.0, SerialNumber: 32PAN, Model: USB DISK 2.0", "F:|128MB|DataTraveler 2.0|32PAN|USB DISK 2.0|")]
    [InlineData("Drive: none", "|||||")]
    public void TheDeviceLineIsReadInEachOfItsForms(string stringDevice_in, string stringExpected_in)
    {
        // The offline event is used because its message has only header, device, status and user
        // lines.
        List<string> listColumnValues = Parse(403, Lines("secRMM: DEVICE OFFLINE", stringDevice_in, "Status: Removed", m_stringUser));

        // Columns 5 to 10: drive, volume, description, serial number, model, internal ID.
        Assert.Equal(stringExpected_in, Columns(listColumnValues, 5, 6));
    }

    /// <summary>
    /// Without Size and LastWriteTime the last two columns are present but empty.
    /// </summary>
    [Theory]
    [InlineData(m_stringSource, "F:\\report.docx|C:\\Users\\alice\\report.docx|1024|12/01/2026 09:29:00")]
    [InlineData("Source File(s): C:\\Users\\alice\\report.docx", "F:\\report.docx|C:\\Users\\alice\\report.docx||")]
    public void TheSourceFileLineIsSplitIntoSizeAndLastWriteTime(string stringSource_in, string stringExpected_in)
    {
        // Columns 11 to 14: target file, source file, size, last write time.
        Assert.Equal(stringExpected_in, Columns(Parse(401, Write(stringSource_in, m_stringProgram)), 11, 4));
    }

    /// <summary>
    /// Text between the program path and PID goes to additional info; zip-content lines are
    /// appended there, each after a newline, for write event 401 but not for 503.
    /// </summary>
    [Theory]
    [InlineData(401, m_stringProgram, null, "C:\\Windows\\explorer.exe|4242", "")]
    [InlineData(401, "Program: C:\\Windows\\explorer.exe", null, "C:\\Windows\\explorer.exe|", "")]
    [InlineData(401, "Program: C:\\Windows\\explorer.exe, Explorer shell, PID: 4242", null, "C:\\Windows\\explorer.exe|4242", "Explorer shell")]
    [InlineData(401, m_stringProgram, "Zip Contents (2 files):|a.txt|b.txt", "C:\\Windows\\explorer.exe|4242", "\nZip Contents (2 files):\na.txt\nb.txt")]
    [InlineData(503, m_stringProgram, "Zip Contents (2 files):|a.txt|b.txt", "C:\\Windows\\explorer.exe|4242", "")]
    public void TheProgramLineIsSplitAndWriteEventsAddTheZipLines(long longEventId_in, string stringProgram_in, string stringMore_in, string stringExpected_in, string stringAdditionalInfo_in)
    {
        // Bars in the inline data separate message lines; null means no extra lines.
        string[] stringsMore = stringMore_in == null ? new string[0] : stringMore_in.Split('|');

        List<string> listColumnValues = Parse(longEventId_in, Write(m_stringSource, stringProgram_in, stringsMore));

        Assert.Equal(stringExpected_in, Columns(listColumnValues, 15, 2));
        // Column 24 is additional info.
        Assert.Equal(stringAdditionalInfo_in, listColumnValues[24]);
    }

    /// <summary>
    /// The user column keeps the text before the SID label; when the line has no SID but contains
    /// BitLocker, the user stops before it with its trailing space, SID stays empty, and the
    /// BitLocker text replaces the additional info. Otherwise the additional-info label is dropped
    /// but its leading space kept.
    /// </summary>
    [Theory]
    [InlineData(m_stringUser, "Additional SmartPhone Info: iPhone 15", "CONTOSO\\alice|S-1-5-21-1001| iPhone 15")]
    [InlineData("User: CONTOSO\\alice BitLocker protected", "Additional CD/DVD Info: DVD-R", "CONTOSO\\alice ||BitLocker protected")]
    public void TheUserLineIsSplitAtTheSidAndCutAtBitLocker(string stringUser_in, string stringAdditionalInfo_in, string stringExpected_in)
    {
        List<string> listColumnValues = Parse(400, Online(stringUser_in, stringAdditionalInfo_in));

        // User, SID and additional info joined for one comparison.
        Assert.Equal(stringExpected_in, Columns(listColumnValues, 3, 2) + "|" + listColumnValues[24]);
    }

    [Fact]
    public void AMessageThatArrivesAsOneLineIsSplitAtItsFields()
    {
        string stringMessage = Write(m_stringSource, m_stringProgram);

        // Fields are found by their labels, not only by line breaks, so a message with line breaks
        // replaced by spaces must give identical columns.
        Assert.Equal(Parse(401, stringMessage), Parse(401, stringMessage.Replace("\r\n", " ")));
    }

    /// <summary>
    /// The action column keeps the text after secRMM Property; a new value and a plain property
    /// value both fill the value column, and a missing line leaves its column empty.
    /// </summary>
    [Theory]
    [InlineData("changed", "New property value: alice", "Previous property value: bob", "AuthorizedUsers|changed|alice|bob|F:|Success|console")]
    [InlineData("unchanged", "Property value: alice", null, "AuthorizedUsers|unchanged|alice||F:|Success|console")]
    [InlineData("created", "New property value: alice", null, "AuthorizedUsers|created|alice||F:|Success|console")]
    [InlineData("cleared", null, "Previous property value: bob", "AuthorizedUsers|cleared||bob|F:|Success|console")]
    [InlineData("unchanged, cleared", null, null, "AuthorizedUsers|unchanged, cleared|||F:|Success|console")]
    public void SetPropertyReadsTheLinesThatEachActionWrites(string stringAction_in, string stringValue_in, string stringPreviousValue_in, string stringExpected_in)
    {
        List<string> listLines = new List<string> { "secRMM: PROPERTY CHANGE", "User: CONTOSO\\admin, SID: S-1-5-32-544", "Action: secRMM Property " + stringAction_in, "Property name: AuthorizedUsers" };
        // Null entries drop the whole line, modelling actions that write neither value line.
        listLines.AddRange(new[] { stringValue_in, stringPreviousValue_in, "Property set for: F:", "Status: Success", "Additional Event Info: console" }.Where(stringLine => stringLine != null));

        // Columns 18 to 24: property name, action, value, previous value, set for, status,
        // additional info.
        Assert.Equal(stringExpected_in, Columns(Parse(700, Lines(listLines.ToArray())), 18, 7));
    }

    /// <summary>
    /// The event name is the header text after the secRMM prefix, upper-cased, so a macros header
    /// names the macros variant.
    /// </summary>
    [Theory]
    [InlineData("secRMM: BLOCK PROGRAMS ON DEVICE ACTIVE", "BLOCK PROGRAMS ON DEVICE ACTIVE")]
    [InlineData("secRMM: Block Macros On Device Active", "BLOCK MACROS ON DEVICE ACTIVE")]
    public void BlockProgramsOnDeviceIsNamedForProgramsOrMacros(string stringHeader_in, string stringEventName_in)
    {
        List<string> listColumnValues = Parse(514, Lines(stringHeader_in, m_stringDevice, "Status: Denied", m_stringUser, "Program: C:\\Office\\winword.exe, PID: 77"));

        // Column 0 is the event name, 15 the program path.
        Assert.Equal(stringEventName_in + "|C:\\Office\\winword.exe", listColumnValues[0] + "|" + listColumnValues[15]);
    }
}
