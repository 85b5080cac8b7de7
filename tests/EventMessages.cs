/*
 * Builds event messages in the line layout that the secRMMParsing event classes read, and calls
 * secRMMSQLTableValuedFunction.FillRow by reflection so tests can compare its output columns as
 * plain text. The constants are one fixed device, user, source and program line, which Write and
 * Online assemble into complete write and online messages.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

// Messages in the line layout that the event classes read, and SQL Server's FillRow call.
static class EventMessages
{
    public const string m_stringDevice = "Drive: F:, Volume: 128MB, Desc: DataTraveler 2.0, SerialNumber: 32PAN18JZ8Q, Model: USB DISK 2.0, InternalID: USBSTOR\\DISK&VEN_KINGSTON";
    public const string m_stringUser = "User: CONTOSO\\alice, SID: S-1-5-21-1001";
    public const string m_stringSource = "Source File(s): C:\\Users\\alice\\report.docx, Size: 1024, LastWriteTime: 12/01/2026 09:29:00";
    public const string m_stringProgram = "Program: C:\\Windows\\explorer.exe, PID: 4242";
    public static readonly DateTime m_DateTimeGenerated = new DateTime(2026, 12, 1, 9, 30, 0);

    public static string Lines(params string[] stringsLines_in)
    {
        // Lines are joined with CRLF; ParsingTests swaps these for spaces to check that a one-line
        // message parses the same.
        return string.Join("\r\n", stringsLines_in);
    }

    public static string Write(string stringSource_in, string stringProgram_in, params string[] stringsMore_in)
    {
        // Any extra lines go after the program line, which is where callers put message, zip or
        // additional-info lines.
        return Lines(new[] { "secRMM: WRITE STARTED", m_stringDevice, "Status: Allowed", "Target File: F:\\report.docx",
            stringSource_in, m_stringUser, stringProgram_in }.Concat(stringsMore_in).ToArray());
    }

    public static string Online(string stringUser_in, string stringAdditionalInfo_in)
    {
        return Lines("secRMM: DEVICE ONLINE", m_stringDevice, "Status: Allowed", stringUser_in, stringAdditionalInfo_in);
    }

    // SQL Server calls the FillRowMethodName method once for each object; the 26 columns as text.
    public static string[] FillRow(object obj_in)
    {
        // Slot 0 holds the event; slots 1 to 26 take FillRow's out parameters, which Invoke writes
        // back into this same array.
        object[] objects = new object[27];
        objects[0] = obj_in;
        typeof(secRMMSQLTableValuedFunction).GetMethod("FillRow").Invoke(null, objects);
        // SqlChars become strings and SqlDateTime values a sortable text form; every other column
        // uses ToString.
        return objects.Skip(1).Select(o => o is SqlChars ? new string(((SqlChars)o).Value) :
            o is SqlDateTime ? ((SqlDateTime)o).Value.ToString("yyyy-MM-dd HH:mm:ss") : o.ToString()).ToArray();
    }
}
