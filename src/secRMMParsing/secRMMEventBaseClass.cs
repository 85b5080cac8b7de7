/*
 * Parses a raw event log record into a flat, ordered list of column strings and writes that list
 * as CSV, XML or HTML. CreateEventRecord picks a subclass by event id. The constructor stores the
 * event name and splits the message into lines, AddCommonData appends time and machine, and the
 * subclass's AddUnCommonData calls the Process* helpers to append the rest. Values are stored by
 * position only, so the order of appends must follow FieldOffset exactly. Output then walks the
 * list with a 1-based counter that maps each position back to a FieldOffset for filtering and
 * naming.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
namespace secRMMParsing
{
    public abstract class secRMMEventBaseClass : secRMMEventInterface
    {
        /// <summary>
        /// Index into the split message lines where subclasses read the device description.
        /// </summary>
        protected const int m_intLineForDevice = 1;
        /// <summary>
        /// Line index where zip content listings start in write events; ProcessProgramData appends
        /// this line and every later one.
        /// </summary>
        const int m_intLineForZipData = 7;
        private const string m_stringSIDKeyword = ", SID: ";
        private const string m_stringDriveKeyword = "Drive";
        private const string m_stringVolumeKeyword = "Volume";
        private const string m_stringDescriptionKeyword = "Desc";
        private const string m_stringSerialNumberKeyword = "SerialNumber";
        private const string m_stringModelKeyword = "Model";
        private const string m_stringInternalIDKeyword = "InternalID";

        //                                 Drive: F:, Volume: 128MB, Desc: DataTraveler 2.0, SerialNumber: 32PAN18JZ8Q, Model: USB DISK 2.0, InternalID: DiskPFMP_____2.0___PMAP                      1.00                      USBSTOR\DISK&VEN_DATATRAVELER&PROD_2.0___PMAP&REV_PMAP\32PAN18JZ8Q&0:USBSTOR#DISK&VEN_DATATRAVELER&PROD_2.0___PMAP&REV_PMAP#32PAN18JZ8Q&0 (GUID 5132F4A5-15E5-11DC-BDF0-806E6F6E6963)
        //                                 |---drive---|             |--------volume-------|             |--------------desc---------|             |-----serialNumber-----|         |------model-------|             |----internalID----|.....
        //                                 |-----1-----|             |----------2----------|             |------------3--------------|             |---------4------|             |-------5------|             |-------6-------|     |---7---|                                                                                                                       

        private const string m_stringDeviceRegExPatternLogicalDisk = @"^Drive\:\s(.)\:\,\sVolume\:\s(.*?)\,\sDesc\:\s(.*?)\,\sSerialNumber\:\s(.*?)\,\sModel\:\s(.*?)\,\sInternalID\:\s(.*?)$";
        /// <summary>
        /// Same layout as the logical disk pattern, but the drive group takes any text instead of a
        /// single letter followed by a colon. It is tried second, so it only applies when the first
        /// pattern fails.
        /// </summary>
        private const string m_stringDeviceRegExPatternWPD = @"^Drive\:\s(.*)\,\sVolume\:\s(.*?)\,\sDesc\:\s(.*?)\,\sSerialNumber\:\s(.*?)\,\sModel\:\s(.*?)\,\sInternalID\:\s(.*?)$";
        /// <summary>
        /// Layout without an InternalID field; a match leaves InternalID empty.
        /// </summary>
        private const string m_stringDeviceRegExPatternPreVersion3_1 = @"^Drive\:\s(.)\:\,\sVolume\:\s(.*?)\,\sDesc\:\s(.*?)\,\sSerialNumber\:\s(.*?)\,\sModel\:\s(.*?)$";
        private const string m_stringSourceFileSizeKeyword = ", Size: ";
        private const string m_stringSourceFileLastWriteTimeKeyword = ", LastWriteTime: ";
        private const string m_stringPIDKeyword = ", PID: ";
        public const string m_stringZipKeyword = "Zip Contents";
        /// <summary>
        /// Markers used to break a single-line message into lines. Every entry except the last gets
        /// a line break inserted before it; the last gets one after it. Replace is case-sensitive,
        /// so "Property value: " does not match inside "New property value: ".
        /// </summary>
        private static readonly string[] m_MessageSplitFields = new string[]{
            "Authorized Users List: "
            ,"Authorized Programs List: "
            ,"Authorized Serial Numbers List: "
            ,"Authorized Source Directories List: "
            ,"Authorized File Extensions List: "
            ,"Drive: "
            ,"Status: "
            ,"Target File: "
            ,"Source File(s): "
            ,"User(s): "
            ,"User: "
            ,"Program: "
            ,"Action: "
            ,"Administrator: "
            ,"Property name: "
            ,"New property value: "
            ,"Property value: "
            ,"Previous property value: "
            ,"Property set for: "
            ,"Additional Event Info: "
            ,"Additional SmartPhone Info: "
            ,"Additional CD/DVD Info: "
            ,"Zip Contents:"
            ,"Zip Contents ("
            ,".  Please contact your Administrator to retrieve."
            ,"Removable Media Security Application: "
            };
        
        /// <summary>
        /// Column values in output order; position n holds the value for FieldOffset n+1.
        /// </summary>
        private List<string> m_ListColumValues = new List<string>(5); //5 is initial size
        public List<string> ListColumValues { get { return m_ListColumValues; } set { m_ListColumValues = value; } }
        /// <summary>
        /// Maps an event id to its subclass and fills its columns; an id matching no case returns
        /// null and no parsing runs. Some types take a range: Licensing covers two ids, External
        /// ten and SafeCopy fourteen. Because C# rejects duplicate case constants, these codes
        /// never overlap. AddCommonData must run before AddUnCommonData so that Time and Computer
        /// land in slots 2 and 3, right after the Event name added by the constructor.
        /// </summary>
        public static secRMMEventBaseClass CreateEventRecord(long longId_in, DateTime DateTimeCreated_in, string stringMachineName_in, string stringMessage_in)
        {
            secRMMEventBaseClass MyEventBaseClass = null;
            switch (longId_in)
            {
            case (secRMMEventOnline.m_longEventCode):
                MyEventBaseClass = new secRMMEventOnline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case (secRMMEventOffline.m_longEventCode):
                MyEventBaseClass = new secRMMEventOffline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case (secRMMEventWriteStart.m_longEventCode):
                MyEventBaseClass = new secRMMEventWriteStart(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case (secRMMEventWriteCompleted.m_longEventCode):
                MyEventBaseClass = new secRMMEventWriteCompleted(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventUserAuthorizationFailed.m_longEventCode:
            // A second id that also builds the user authorization failure type.
            case 0xC00001F4L:
                MyEventBaseClass = new secRMMEventUserAuthorizationFailed(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventProgramAuthorizationFailed.m_longEventCode:
                MyEventBaseClass = new secRMMEventProgramAuthorizationFailed(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventSerialNumberAuthorizationFailedWrite.m_longEventCode:
                MyEventBaseClass = new secRMMEventSerialNumberAuthorizationFailedWrite(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventUnknownSourceFailed.m_longEventCode:
                MyEventBaseClass = new secRMMEventUnknownSourceFailed(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventSourceDirectoryAuthorizationFailed.m_longEventCode:
                MyEventBaseClass = new secRMMEventSourceDirectoryAuthorizationFailed(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventSourceFileExtensionAuthorizationFailed.m_longEventCode:
                MyEventBaseClass = new secRMMEventSourceFileExtensionAuthorizationFailed(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventInternalIdAuthorizationFailed.m_longEventCode:
                MyEventBaseClass = new secRMMEventInternalIdAuthorizationFailed(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventSerialNumberAuthorizationFailedOnline.m_longEventCode:
                MyEventBaseClass = new secRMMEventSerialNumberAuthorizationFailedOnline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventInternalIdAuthorizationFailedOnline.m_longEventCode:
                MyEventBaseClass = new secRMMEventInternalIdAuthorizationFailedOnline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventUserIdAuthorizationFailedOnline.m_longEventCode:
                MyEventBaseClass = new secRMMEventUserIdAuthorizationFailedOnline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventBlockCdDvdWritesFailedOnline.m_longEventCode:
                MyEventBaseClass = new secRMMEventBlockCdDvdWritesFailedOnline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventBlockCdDvdWritesFailedWrite.m_longEventCode:
                MyEventBaseClass = new secRMMEventBlockCdDvdWritesFailedWrite(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventAllowBitLockerOnlyAuthorizationFailedOnline.m_longEventCode:
                MyEventBaseClass = new secRMMEventAllowBitLockerOnlyAuthorizationFailedOnline(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventAllowBitLockerOnlyAuthorizationFailedWrite.m_longEventCode:
                MyEventBaseClass = new secRMMEventAllowBitLockerOnlyAuthorizationFailedWrite(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventBlockProgramsOnDevice.m_longEventCode:
                MyEventBaseClass = new secRMMEventBlockProgramsOnDevice(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventAllowRMSFilesOnly.m_longEventCode:
                MyEventBaseClass = new secRMMEventAllowRMSFilesOnly(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventLicensing.m_longEventCode:
            case secRMMEventLicensing.m_longEventCode + 1:
                MyEventBaseClass = new secRMMEventLicensing(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventExternal.m_longEventCode:
            case secRMMEventExternal.m_longEventCode + 1:
            case secRMMEventExternal.m_longEventCode + 2:
            case secRMMEventExternal.m_longEventCode + 3:
            case secRMMEventExternal.m_longEventCode + 4:
            case secRMMEventExternal.m_longEventCode + 5:
            case secRMMEventExternal.m_longEventCode + 6:
            case secRMMEventExternal.m_longEventCode + 7:
            case secRMMEventExternal.m_longEventCode + 8:
            case secRMMEventExternal.m_longEventCode + 9:
                MyEventBaseClass = new secRMMEventExternal(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventSetProperty.m_longEventCode:
                MyEventBaseClass = new secRMMEventSetProperty(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventConfiguration.m_longEventCode:
                MyEventBaseClass = new secRMMEventConfiguration(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case secRMMEventSafeCopy.m_longEventCode:
            case secRMMEventSafeCopy.m_longEventCode + 1:
            case secRMMEventSafeCopy.m_longEventCode + 2:
            case secRMMEventSafeCopy.m_longEventCode + 3:
            case secRMMEventSafeCopy.m_longEventCode + 4:
            case secRMMEventSafeCopy.m_longEventCode + 5:
            case secRMMEventSafeCopy.m_longEventCode + 6:
            case secRMMEventSafeCopy.m_longEventCode + 7:
            case secRMMEventSafeCopy.m_longEventCode + 8:
            case secRMMEventSafeCopy.m_longEventCode + 9:
            case secRMMEventSafeCopy.m_longEventCode + 10:
            case secRMMEventSafeCopy.m_longEventCode + 11:
            case secRMMEventSafeCopy.m_longEventCode + 12:
            case secRMMEventSafeCopy.m_longEventCode + 13:
                MyEventBaseClass = new secRMMEventSafeCopy(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case (secRMMEventMDMApplicationInstalled.m_longEventCode):
                MyEventBaseClass = new secRMMEventMDMApplicationInstalled(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            case (secRMMEventMDMApplicationUnInstalled.m_longEventCode):
                MyEventBaseClass = new secRMMEventMDMApplicationUnInstalled(longId_in, DateTimeCreated_in, stringMachineName_in, stringMessage_in);
                break;
            }
            //----------------------------------------------------------
            if (MyEventBaseClass != null)
            {//we found a match
                MyEventBaseClass.AddCommonData();
                MyEventBaseClass.AddUnCommonData();
            }
            //----------------------------------------------------------
            return MyEventBaseClass;
        }
        
        /// <summary>
        /// Column numbers used by SupportsColumn, GetColumnName and Output; they run from 1 to 25,
        /// one past the list index.
        /// </summary>
        public enum FieldOffset
        {//this is NOT zero-based!
            Event = 1,
            Time = 2,
            Computer = 3,
            User = 4,
            UserSID=5,
            Drive=6,
            Volume=7,
            DeviceDescription =8,
            SerialNumber=9,
            Model=10,
            InternalID=11,
            TargetFile=12,
            SourceFile=13,
            SourceFileSize=14,
            SourceFileLastWrite=15,
            ProgramName=16,
            ProgramPID=17,
            Message=18,
            PropertyName=19,
            PropertyAction=20,
            PropertyValue=21,
            PreviousPropertyValue=22,
            ConfigurationTarget=23,
            PropertyOperationStatus=24,
            AdditionalProgramInfo=25,
        }
        public long m_longInstanceId;
        protected DateTime m_DateTimeGenerated;
        protected string m_stringMachineName;
        protected string m_stringMessage;
        /// <summary>
        /// Message split into lines; subclasses index into it by fixed line numbers.
        /// </summary>
        protected string[] m_ArrayOfMessageLines;
        /// <summary>
        /// Extra program text saved by ProcessProgramData and read later by
        /// ProcessAdditionalInfoData, so program data must be processed first.
        /// </summary>
        private string m_stringProgramAdditionalInfo;
        /// <summary>
        /// Rebuilt on every Output call; the Output* helpers write into it and are only meaningful
        /// during that call.
        /// </summary>
        private StringBuilder m_StringBuilder;

        public abstract void AddUnCommonData();
        public abstract bool SupportsColumn(int intColumnNumber_in);

        /// <summary>
        /// Adds the event name as the first column value before any other data. A message with no
        /// '\n' is one line, so it is re-split on the known field markers. Afterwards any line
        /// ending in "\r" has every "\r" removed, which handles CRLF text.
        /// </summary>
        public secRMMEventBaseClass(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in, string stringEventName_in)
        {
            this.m_longInstanceId = longInstanceId_in;
            this.m_DateTimeGenerated = DateTimeGenerated_in;
            this.m_stringMachineName = stringMachineName_in;
            this.m_stringMessage = stringMessage_in;
            this.AddValue(stringEventName_in, FieldOffset.Event);
            this.m_ArrayOfMessageLines= this.m_stringMessage.Split(new char[] { '\n' });
            if (this.m_ArrayOfMessageLines.Length == 1)
            {
                PerformMessageSplit();
            }
            for (int i = 0; i < m_ArrayOfMessageLines.Length; i++)
            {
                if (m_ArrayOfMessageLines[i].EndsWith("\r"))
                {
                    m_ArrayOfMessageLines[i] = m_ArrayOfMessageLines[i].Replace("\r", "");
                }
            }
        }
        private void PerformMessageSplit()
        {
            for (int i=0; i<m_MessageSplitFields.Length-1; i++)
            {
                m_stringMessage = m_stringMessage.Replace(m_MessageSplitFields[i], "\n" + m_MessageSplitFields[i]);
            }
            m_stringMessage = m_stringMessage.Replace(m_MessageSplitFields[m_MessageSplitFields.Length - 1], m_MessageSplitFields[m_MessageSplitFields.Length - 1] + "\n");
            this.m_ArrayOfMessageLines = this.m_stringMessage.Split(new char[] { '\n' });
            for (int i = 0; i < m_ArrayOfMessageLines.Length; i++)
            {
                m_ArrayOfMessageLines[i] = m_ArrayOfMessageLines[i].TrimEnd();
            }        
        }
        /// <summary>
        /// The offset argument is not used; only the order of calls decides which column a value
        /// belongs to. Always returns true.
        /// </summary>
        protected bool AddValue(string stringValue_in, FieldOffset FieldOffset_in)
        {
            bool bRetValue = true;
            this.ListColumValues.Add(stringValue_in);
            return bRetValue;
        }
        public void AddCommonData()
        {
            // Formats the time as month/day/year and 24-hour time, e.g. "03/07/2021 14:05:09". The
            // separators follow the current culture, because '/' and ':' in a custom format are
            // culture placeholders.
            this.AddValue(string.Format("{0:MM/dd/yyyy HH:mm:ss}", this.m_DateTimeGenerated).Trim(), FieldOffset.Time);
            this.AddValue(this.m_stringMachineName, FieldOffset.Computer);
        }
        protected void ProcessUserData(string stringData_in)
        {
            string stringUsers = stringData_in.Replace("User: ", "").Replace("User(s): ", "").Replace("Administrator: ", "");
            string stringSID = null;
            int intStartSID = stringUsers.IndexOf(m_stringSIDKeyword);
            if (intStartSID != -1)
            {
                stringSID = stringUsers.Substring(intStartSID + m_stringSIDKeyword.Length);
                stringUsers = stringUsers.Substring(0, intStartSID);
            }
            else
            {
                stringSID = "";
            }
            int intStartBitLocker = stringUsers.IndexOf("BitLocker");
            if (intStartBitLocker != -1)
            {
                stringUsers = stringUsers.Substring(0, intStartBitLocker);
            }
            this.AddValue(stringUsers, FieldOffset.User);
            this.AddValue(stringSID, FieldOffset.UserSID);
        }
        /// <summary>
        /// Tries the three patterns in order and takes groups 1 to 6 (1 to 5 for the oldest
        /// layout). If none match, all six values are "". It always appends six values, Drive
        /// through InternalID, so column positions stay aligned.
        /// </summary>
        protected void ProcessDeviceData(string stringData_in)
        {
            Match m = Regex.Match(stringData_in, m_stringDeviceRegExPatternLogicalDisk);

            string stringDrive = null;
            string stringVolume = null;
            string stringDescription = null;
            string stringSerialNumber = null;
            string stringModel = null;
            string stringInternalID = null;

            if (m.Success == true)
            {
                int intReadIndex = 1;
                stringDrive = m.Groups[intReadIndex++].ToString();
                stringVolume = m.Groups[intReadIndex++].ToString();
                // The lazy volume group stops at the first ", Desc: ", so one trailing comma in
                // the captured text is trimmed; "DATA," becomes "DATA". Values without that comma
                // are kept untrimmed.
                if (stringVolume.Trim().EndsWith(","))
                {//volume name may contain a comma (',')
                    stringVolume = stringVolume.Trim().Substring(0, stringVolume.Trim().Length - 1);
                }
                stringDescription = m.Groups[intReadIndex++].ToString();
                stringSerialNumber = m.Groups[intReadIndex++].ToString();
                stringModel = m.Groups[intReadIndex++].ToString();
                stringInternalID = m.Groups[intReadIndex++].ToString();
            }
            else
            {
                m = Regex.Match(stringData_in, m_stringDeviceRegExPatternWPD);
                if (m.Success == true)
                {
                    int intReadIndex = 1;
                    stringDrive = m.Groups[intReadIndex++].ToString();
                    stringVolume = m.Groups[intReadIndex++].ToString();
                    if (stringVolume.Trim().EndsWith(","))
                    {//volume name may contain a comma (',')
                        stringVolume = stringVolume.Trim().Substring(0, stringVolume.Trim().Length - 1);
                    }
                    stringDescription = m.Groups[intReadIndex++].ToString();
                    stringSerialNumber = m.Groups[intReadIndex++].ToString();
                    stringModel = m.Groups[intReadIndex++].ToString();
                    stringInternalID = m.Groups[intReadIndex++].ToString();
                }
                else
                {
                    m = Regex.Match(stringData_in, m_stringDeviceRegExPatternPreVersion3_1);
                    if (m.Success == true)
                    {
                        int intReadIndex = 1;
                        stringDrive = m.Groups[intReadIndex++].ToString();
                        stringVolume = m.Groups[intReadIndex++].ToString();
                        if (stringVolume.Trim().EndsWith(","))
                        {//volume name may contain a comma (',')
                            stringVolume = stringVolume.Trim().Substring(0, stringVolume.Trim().Length - 1);
                        }
                        stringDescription = m.Groups[intReadIndex++].ToString();
                        stringSerialNumber = m.Groups[intReadIndex++].ToString();
                        stringModel = m.Groups[intReadIndex++].ToString();
                        stringInternalID = "";
                    }
                    else
                    {
                        stringDrive = "";
                        stringVolume = "";
                        stringDescription = "";
                        stringSerialNumber = "";
                        stringModel = "";
                        stringInternalID = "";
                    }
                }
            }
            // The first pattern captures only the letter, so "F" becomes "F:". Text already ending
            // in ':' and empty text are left as they are.
            stringDrive = stringDrive.Trim();
            if ((stringDrive.Length!=0)&& (stringDrive.EndsWith(":")==false))
            {
                stringDrive += ":";
            }
            this.AddValue(stringDrive, FieldOffset.Drive);
            this.AddValue(stringVolume, FieldOffset.Volume);
            this.AddValue(stringDescription, FieldOffset.DeviceDescription);
            this.AddValue(stringSerialNumber, FieldOffset.SerialNumber);
            this.AddValue(stringModel, FieldOffset.Model);
            this.AddValue(stringInternalID, FieldOffset.InternalID);
        }
        /// <summary>
        /// Appends four values: TargetFile, SourceFile, SourceFileSize and SourceFileLastWrite.
        /// Example: "Source File(s): C:\a.txt, Size: 10, LastWriteTime: T" gives "C:\a.txt", "10"
        /// and "T". Size and time are split out only when both keywords are present, and the size
        /// length assumes ", Size: " comes before ", LastWriteTime: ".
        /// </summary>
        protected void ProcessFilesData(string stringTargetFile_in, string stringSourceFile_in)
        {
            string stringTargetFile = stringTargetFile_in.Replace("Target File: ", "");
            string stringSourceFile = stringSourceFile_in.Replace("Source File(s): ", "");
            string stringSourceFileSize = null;
            int intSizeStart = stringSourceFile.IndexOf(m_stringSourceFileSizeKeyword);
            string stringLastWriteTime = null;
            int intLastWriteTimeStart = stringSourceFile.IndexOf(m_stringSourceFileLastWriteTimeKeyword);
            if ((intSizeStart != -1) && (intLastWriteTimeStart != -1))
            {
                stringSourceFileSize = stringSourceFile.Substring(intSizeStart + m_stringSourceFileSizeKeyword.Length, intLastWriteTimeStart - (intSizeStart + m_stringSourceFileSizeKeyword.Length));
                stringLastWriteTime = stringSourceFile.Substring(intLastWriteTimeStart + m_stringSourceFileLastWriteTimeKeyword.Length);
                stringSourceFile = stringSourceFile.Substring(0, intSizeStart);
            }
            else
            {
                stringSourceFileSize = "";
                stringLastWriteTime = "";
            }
            this.AddValue(stringTargetFile, FieldOffset.TargetFile);
            this.AddValue(stringSourceFile, FieldOffset.SourceFile);
            this.AddValue(stringSourceFileSize, FieldOffset.SourceFileSize);
            this.AddValue(stringLastWriteTime, FieldOffset.SourceFileLastWrite);
        }
        /// <summary>
        /// Example: "Program: C:\p.exe, extra, PID: 42" yields PID "42", program "C:\p.exe" and
        /// extra info "extra". The PID is cut off first, then the text after the first remaining ",
        /// ". The extra info is only stored in the field here, not appended; only ProgramName and
        /// ProgramPID are appended.
        /// </summary>
        protected void ProcessProgramData(string stringData_in)
        {
            string stringProgram = stringData_in.Replace("Program: ", "");
            string stringPID = null;
            int intPIDStart = stringProgram.IndexOf(m_stringPIDKeyword);
            if (intPIDStart != -1)
            {
                stringPID = stringProgram.Substring(intPIDStart + m_stringPIDKeyword.Length);
                stringProgram = stringProgram.Substring(0, intPIDStart);
            }
            else
            {
                stringPID = "";
            }
            int intProgramAdditionalInfo = stringProgram.IndexOf(", ");
            if (intProgramAdditionalInfo != -1)
            {
                m_stringProgramAdditionalInfo = stringProgram.Substring(intProgramAdditionalInfo + 2);
                stringProgram = stringProgram.Substring(0, intProgramAdditionalInfo);
            }
            else
            {
                m_stringProgramAdditionalInfo = "";
            }
            if ((this.m_longInstanceId == secRMMEventWriteStart.m_longEventCode)||
                (this.m_longInstanceId == secRMMEventWriteCompleted.m_longEventCode))
            {//ZIP support
                // The zip line index must exist; a message with 7 or fewer lines skips this step.
                if (this.m_ArrayOfMessageLines.Length-1 >= m_intLineForZipData)
                {
                    if (this.m_ArrayOfMessageLines[m_intLineForZipData].IndexOf(m_stringZipKeyword) != -1)
                    {//add all of the contents of the zip file
                        for (int i = m_intLineForZipData; i < this.m_ArrayOfMessageLines.Length; i++)
                        {
                            // Each listed line is joined with "\n", so the extra info keeps one
                            // line per zip entry.
                            m_stringProgramAdditionalInfo = String.Concat(m_stringProgramAdditionalInfo, "\n", this.m_ArrayOfMessageLines[i]);
                        }
                    }
                }
            }
            this.AddValue(stringProgram, FieldOffset.ProgramName);
            this.AddValue(stringPID, FieldOffset.ProgramPID);
        }
        /// <summary>
        /// Appends a single Message value, passed through unchanged.
        /// </summary>
        protected void ProcessMessageData(string stringData_in)
        {
            this.AddValue(stringData_in, FieldOffset.Message);
        }
        /// <summary>
        /// Appends six values in enum order from PropertyName to PropertyOperationStatus; callers
        /// pass "" for columns they do not use.
        /// </summary>
        protected void ProcessPropertyAndConfigurationData( string stringPropertyName_in,
                                                            string stringPropertyAction_in,
                                                            string stringPropertyValue_in,
                                                            string stringPreviousPropertyValue_in,
                                                            string stringPropertyTarget_in,
                                                            string stringPropertyOperationStatus_in)
        {
            this.AddValue(stringPropertyName_in, FieldOffset.PropertyName);
            this.AddValue(stringPropertyAction_in, FieldOffset.PropertyAction);
            this.AddValue(stringPropertyValue_in, FieldOffset.PropertyValue);
            this.AddValue(stringPreviousPropertyValue_in, FieldOffset.PreviousPropertyValue);
            this.AddValue(stringPropertyTarget_in, FieldOffset.ConfigurationTarget);
            this.AddValue(stringPropertyOperationStatus_in, FieldOffset.PropertyOperationStatus);
        }
        /// <summary>
        /// Returns null when the line index is out of range. Otherwise the tagged line, with the
        /// tag removed whatever its case, is followed by "\n" and each later non-empty line. If the
        /// tag is missing, stringData starts null and C# string concatenation treats null as empty,
        /// so the result begins with "\n". If there are also no later non-empty lines, the result
        /// stays null.
        /// </summary>
        protected string PreProcessAdditionalInfoData(int intLineForAdditionalEventInfo_in, string stringAdditionalEventInfoTag_in)
        {
            string stringData = null;
            if (intLineForAdditionalEventInfo_in < this.m_ArrayOfMessageLines.Length)
            {
                if (this.m_ArrayOfMessageLines[intLineForAdditionalEventInfo_in].IndexOf(stringAdditionalEventInfoTag_in, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    stringData = this.m_ArrayOfMessageLines[intLineForAdditionalEventInfo_in].Replace(stringAdditionalEventInfoTag_in, "", StringComparison.CurrentCultureIgnoreCase);
                }
                for (int i = intLineForAdditionalEventInfo_in+1; i < this.m_ArrayOfMessageLines.Length; i++)
                {
                    if (this.m_ArrayOfMessageLines[i].Length > 0)
                    {
                        stringData += "\n";
                        stringData += this.m_ArrayOfMessageLines[i];
                    }
                }
            }
            return stringData;
        }
        /// <summary>
        /// Joins the saved program extra info with the given text, using ", " only when both are
        /// non-empty; "extra" and "info" give "extra, info". A null argument leaves the program
        /// info alone. This appends the last column, AdditionalProgramInfo.
        /// </summary>
        protected void ProcessAdditionalInfoData(string stringData_in)
        {
            string stringTemp = m_stringProgramAdditionalInfo;
            if (stringTemp == null)
            {
                stringTemp = "";
            }
            if (stringData_in != null)
            {
                if ((stringTemp.Length != 0) && (stringData_in.Length != 0))
                {
                    stringTemp += ", ";
                }
                stringTemp += stringData_in;
            }
            this.AddValue(stringTemp, FieldOffset.AdditionalProgramInfo);
        }
        /// <summary>
        /// The format names are matched case-insensitively; any other format emits no column data.
        /// With "OnlyRelevantColumns", each value is kept only if SupportsColumn accepts its
        /// 1-based position. The counter i advances for skipped values too, so later columns keep
        /// their numbers.
        /// </summary>
        public string Output(string stringColumns_in, string stringFormat_in)
        {
            bool bSupports = true;
            int i = 1;
            string stringTableName = "secRMMEvent";
            bool bCsv = stringFormat_in.Equals("csv", StringComparison.CurrentCultureIgnoreCase);
            bool bXml = stringFormat_in.Equals("xml", StringComparison.CurrentCultureIgnoreCase);
            bool bHtml = stringFormat_in.Equals("html", StringComparison.CurrentCultureIgnoreCase);

            m_StringBuilder = new StringBuilder("");
            if (bXml == true)
            {
                string stringClassName = GetClassName();
                // The class attribute is the runtime subclass name, so readers can tell event
                // types apart.
                m_StringBuilder.AppendFormat("  <{0} class=\"{1}\">\n", stringTableName, stringClassName);
            }
            else if (bHtml == true)
            {
                string stringColor = GetHTMLColor();
                string stringClassName = GetClassName();
                m_StringBuilder.AppendFormat("<tr>\n");
                // GetHTMLColor returns null, which AppendFormat renders as empty text, giving
                // bgcolor="".
                m_StringBuilder.AppendFormat("<th colspan=\"2\" bgcolor=\"{0}\">", stringColor);
                m_StringBuilder.AppendFormat("{0}", stringClassName);
                m_StringBuilder.AppendFormat("</th>\n");
                m_StringBuilder.AppendFormat("</tr>\n");
            }
            foreach (string stringColumnValue in this.ListColumValues)
            {
                bSupports = true;
                if (stringColumns_in.Equals("OnlyRelevantColumns", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    bSupports = SupportsColumn(i);
                }
                if (bSupports == true)
                {
                    if (bCsv == true)
                    {
                        OutputCsv(stringColumnValue);
                    }
                    else if (bXml == true)
                    {
                        OutputXml(stringColumnValue, i);
                    }
                    else if (bHtml == true)
                    {
                        OutputHtml(stringColumnValue, i);
                    }
                }
                i++;
            }
            if (bXml == true)
            {
                m_StringBuilder.AppendFormat("  </{0}>\n", stringTableName);
            }
            return m_StringBuilder.ToString();
        }
        /// <summary>
        /// A comma goes before every value except when the builder is still empty. Values holding a
        /// comma, quote or line break are wrapped in quotes with inner quotes doubled, so a"b is
        /// written as "a""b".
        /// </summary>
        void OutputCsv(string stringColumnValue_in)
        {
            if (m_StringBuilder.Length != 0)
            {//need to add seperator
                m_StringBuilder.Append(",");
            }
            if (stringColumnValue_in.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) != -1)
            {//quote a value that holds a seperator, a quote or a line break
                stringColumnValue_in = "\"" + stringColumnValue_in.Replace("\"", "\"\"") + "\"";
            }
            m_StringBuilder.AppendFormat("{0}", stringColumnValue_in);
        }
        void OutputXml(string stringColumnValue_in, int intColumnIndex_in)
        {
            string stringColumnName = GetColumnName(intColumnIndex_in);
            // SecurityElement.Escape replaces <, >, &, " and ' with entities so values cannot
            // break the markup; the element name comes from GetColumnName.
            m_StringBuilder.AppendFormat("    <{0}>{1}</{0}>\n", stringColumnName, System.Security.SecurityElement.Escape(stringColumnValue_in));
        }
        void OutputHtml(string stringColumnValue_in, int intColumnIndex_in)
        {
            string stringColumnName = GetColumnName(intColumnIndex_in);
            m_StringBuilder.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>\n", stringColumnName, System.Security.SecurityElement.Escape(stringColumnValue_in));
        }
        /// <summary>
        /// Returns true only for columns 1 to 3, which every event fills through the constructor
        /// and AddCommonData.
        /// </summary>
        protected bool SupportsColumnCommon(int intColumnNumber_in)
        {
            bool bRetValue = false;
            FieldOffset CurrentFieldOffset = (FieldOffset)intColumnNumber_in;
            switch (CurrentFieldOffset)
            {
            case FieldOffset.Event:
            case FieldOffset.Time:
            case FieldOffset.Computer:
                {
                    bRetValue = true;
                    break;
                }
            }
            return bRetValue;
        }
        /// <summary>
        /// A number outside 1 to 25 yields "ERROR", which would then be used as the element or row
        /// name.
        /// </summary>
        protected string GetColumnName(int intColumnNumber_in)
        {
            string stringValue = null;
            FieldOffset CurrentFieldOffset = (FieldOffset)intColumnNumber_in;
            switch (CurrentFieldOffset)
            {
            case FieldOffset.Event:
                stringValue = "Event";
                break;
            case FieldOffset.Time:
                stringValue = "Time";
                break;
            case FieldOffset.Computer:
                stringValue = "Computer";
                break;
            case FieldOffset.User:
                stringValue = "User";
                break;
            case FieldOffset.UserSID:
                stringValue = "UserSID";
                break;
            case FieldOffset.Drive:
                stringValue = m_stringDriveKeyword;
                break;
            case FieldOffset.Volume:
                stringValue = m_stringVolumeKeyword;
                break;
            case FieldOffset.DeviceDescription:
                stringValue = "DeviceDescription";
                break;
            case FieldOffset.SerialNumber:
                stringValue = m_stringSerialNumberKeyword;
                break;
            case FieldOffset.Model:
                stringValue = m_stringModelKeyword;
                break;
            case FieldOffset.InternalID:
                stringValue = m_stringInternalIDKeyword;
                break;
            case FieldOffset.TargetFile:
                stringValue = "TargetFile";
                break;
            case FieldOffset.SourceFile:
                stringValue = "SourceFile";
                break;
            case FieldOffset.SourceFileSize:
                stringValue = "SourceFileSize";
                break;
            case FieldOffset.SourceFileLastWrite:
                stringValue = "SourceFileLastWrite";
                break;
            case FieldOffset.ProgramName:
                stringValue = "ProgramName";
                break;
            case FieldOffset.ProgramPID:
                stringValue = "ProgramPID";
                break;
            case FieldOffset.Message:
                stringValue = "Message";
                break;
            case FieldOffset.PropertyName:
                stringValue = "PropertyName";
                break;
            case FieldOffset.PropertyAction:
                stringValue = "PropertyAction";
                break;
            case FieldOffset.PropertyValue:
                stringValue = "PropertyValue";
                break;
            case FieldOffset.PreviousPropertyValue:
                stringValue = "PreviousPropertyValue";
                break;
            case FieldOffset.ConfigurationTarget:
                stringValue = "ConfigurationTarget";
                break;
            case FieldOffset.PropertyOperationStatus:
                stringValue = "PropertyOperationStatus";
                break;
            case FieldOffset.AdditionalProgramInfo:
                stringValue = "AdditionalProgramInfo";
                break;
            default:
                stringValue = "ERROR";
                break;
            }
            return stringValue;
        }
        /// <summary>
        /// Returns the name of the concrete subclass, not of this base class.
        /// </summary>
        public string GetClassName()
        {
            string stringClassName = this.GetType().Name;
            return stringClassName;
        }
        protected string GetHTMLColor()
        {
            string stringColor = null;//default to white
            return stringColor;
        }
    }
}
