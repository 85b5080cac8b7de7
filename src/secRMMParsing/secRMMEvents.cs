/*
 * Turns secRMM event-log messages into per-event records. Each class here derives from
 * secRMMEventBaseClass and passes the instance id, time, machine name, message text and an event
 * name to the base constructor. Its AddUnCommonData then maps fixed line positions in
 * m_ArrayOfMessageLines onto the base class's Process* groups (user, device, files, program,
 * message, property/configuration, additional info), handing each group either a line or an empty
 * string. SupportsColumn accepts any column the base SupportsColumnCommon accepts, plus a
 * per-class list of FieldOffset columns. The property and configuration classes strip label text
 * from their lines, and the property class moves its later line indexes according to the action it
 * reads.
 */
using System;

namespace secRMMParsing
{
    public class secRMMEventSetProperty : secRMMEventBaseClass
    {
        #region "Private members"
        /// <summary>
        /// Line indexes below count from zero into m_ArrayOfMessageLines; the user, action, name
        /// and value positions are the same for every action.
        /// </summary>
        public const long m_longEventCode = 700;
        private const int m_intLineForUser = 1;
        private const int m_intLineForPropertyAction = 2;
        private const int m_intLineForPropertyName = 3;
        private const int m_intLineForPropertyValue = 4;
        /// <summary>
        /// These four start at the layout for the "changed" action and are decremented in place by
        /// ProcessPropertyData. A second call on the same instance would lower them again, so the
        /// offsets are right only on the first pass.
        /// </summary>
        private int m_intLineForPreviousPropertyValue = 5;
        private int m_intLineForPropertySetFor = 6;
        private int m_intLineForPropertyOperationStatus = 7;
        private int m_intLineForAdditionalEventInfo = 8;
        public const string m_stringEventName = "Property change";
        /// <summary>
        /// Labels are removed with string.Replace, which is case-sensitive here and drops every
        /// occurrence in the line, not only a leading one.
        /// </summary>
        private const string m_stringPropertyNameKeyword = "Property name: ";
        /// <summary>
        /// Once this prefix is removed, the remainder (for example "changed" or "unchanged,
        /// cleared") selects the layout in ProcessPropertyData. A line that lacks the prefix stays
        /// whole and falls to the default layout.
        /// </summary>
        private const string m_stringPropertyActionKeyword = "Action: secRMM Property ";
        private const string m_stringPropertyNewPropertyValueKeyword = "New property value: ";
        private const string m_stringPropertyPropertyValueKeyword = "Property value: ";
        private const string m_stringPropertyPreviousPropertyValueKeyword = "Previous property value: ";
        private const string m_stringPropertySetFor = "Property set for: ";
        private const string m_stringPropertyOperationStatusKeyword = "Status: ";

        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";
        #endregion

        public secRMMEventSetProperty(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData("");
            ProcessFilesData("", "");
            ProcessProgramData("");
            ProcessMessageData("");
            ProcessPropertyData();
            // Length >= index + 1 means the index exists. For "created" the index has become 7, so
            // at least 8 lines are needed; with fewer lines ProcessAdditionalInfoData is not
            // called at all for this event.
            if (m_ArrayOfMessageLines.Length >= m_intLineForAdditionalEventInfo + 1)
            {
                ProcessAdditionalInfoData(m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].Replace(m_stringAdditionalEventInfoTag, ""));
            }
        }

        private void ProcessPropertyData()
        {
            string stringPropertyName = "";
            string stringPropertyAction = "";
            string stringPropertyValue = "";
            string stringPreviousPropertyValue = "";
            string stringPropertySetFor = "";
            string stringPropertyOperationStatus = "";

            stringPropertyName = m_ArrayOfMessageLines[m_intLineForPropertyName].Replace(m_stringPropertyNameKeyword, "");
            stringPropertyAction = m_ArrayOfMessageLines[m_intLineForPropertyAction].Replace(m_stringPropertyActionKeyword, "");
            // Worked layouts: "changed" keeps value 4, previous 5, set-for 6, status 7, extra 8.
            // "created" and "unchanged" give value 4, set-for 5, status 6, extra 7. "cleared"
            // gives previous 4, set-for 5, status 6, extra 7. "unchanged, cleared" and any other
            // action read neither a value nor a previous value, giving set-for 4, status 5, extra
            // 6.
            switch (stringPropertyAction)
            {
                // Same two-line shift as the default branch, because neither a value line nor a
                // previous-value line is present.
                case "unchanged, cleared":
                    m_intLineForPropertyOperationStatus -= 2;
                    m_intLineForPropertySetFor -= 2;
                    m_intLineForAdditionalEventInfo -= 2;
                    break;
                case "changed":
                    stringPropertyValue = m_ArrayOfMessageLines[m_intLineForPropertyValue];
                    break;

                // A value line but no previous-value line, so every index after the value moves up
                // by one.
                case "unchanged":
                    stringPropertyValue = m_ArrayOfMessageLines[m_intLineForPropertyValue];
                    m_intLineForPropertyOperationStatus--;
                    m_intLineForPropertySetFor--;
                    m_intLineForAdditionalEventInfo--;
                    break;

                case "created":
                    stringPropertyValue = m_ArrayOfMessageLines[m_intLineForPropertyValue];
                    m_intLineForPropertyOperationStatus--;
                    m_intLineForPropertySetFor--;
                    m_intLineForAdditionalEventInfo--;
                    break;

                // No value line, so the previous value moves from 5 to 4 and everything after it
                // also moves up one.
                case "cleared":
                    m_intLineForPreviousPropertyValue--;
                    m_intLineForPropertyOperationStatus--;
                    m_intLineForPropertySetFor--;
                    m_intLineForAdditionalEventInfo--;
                    break;

                default:
                    m_intLineForPropertyOperationStatus -= 2;
                    m_intLineForPropertySetFor -= 2;
                    m_intLineForAdditionalEventInfo -= 2;
                    break;
            }
            // Strips whichever of the "New property value: " or "Property value: " labels the
            // value line carries. For actions that read no value line, the string is still the
            // empty initial value and stays empty.
            if (stringPropertyValue != null)
            {
                stringPropertyValue = stringPropertyValue.Replace(m_stringPropertyNewPropertyValueKeyword, "").Replace(m_stringPropertyPropertyValueKeyword, "");
            }
            else
            {
                stringPropertyValue = "";
            }
            // Only "changed" and "cleared" carry a previous value. By this point
            // m_intLineForPreviousPropertyValue is 5 for "changed" and 4 for "cleared".
            switch (stringPropertyAction)
            {
                case "changed":
                case "cleared":
                    stringPreviousPropertyValue = m_ArrayOfMessageLines[m_intLineForPreviousPropertyValue].Replace(m_stringPropertyPreviousPropertyValueKeyword, "");
                    break;
            }
            stringPropertySetFor = m_ArrayOfMessageLines[m_intLineForPropertySetFor].Replace(m_stringPropertySetFor, "");
            stringPropertyOperationStatus = m_ArrayOfMessageLines[m_intLineForPropertyOperationStatus].Replace(m_stringPropertyOperationStatusKeyword, "");
            ProcessPropertyAndConfigurationData(stringPropertyName, stringPropertyAction, stringPropertyValue, stringPreviousPropertyValue, stringPropertySetFor, stringPropertyOperationStatus);
        }

        /// <summary>
        /// Returns true when SupportsColumnCommon accepts the column. Otherwise it returns true
        /// only for the user and property/configuration columns listed, and false for anything
        /// else, including an int that matches no FieldOffset member, since the cast does not check
        /// the value.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.PropertyName:
                    case FieldOffset.PropertyAction:
                    case FieldOffset.PropertyValue:
                    case FieldOffset.PreviousPropertyValue:
                    case FieldOffset.ConfigurationTarget:
                    case FieldOffset.PropertyOperationStatus:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    public class secRMMEventSourceDirectoryAuthorizationFailed : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 504;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;
        private const int m_intLineForAuthorizedSourceDirectoriesList = 7;

        public const string m_stringEventName = "SOURCE DIRECTORY AUTHORIZATION";
        #endregion

        public secRMMEventSourceDirectoryAuthorizationFailed(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        /// <summary>
        /// The device line is m_intLineForTargetFile - 2, so 3 - 2 = 1. Lines up to index 7 are
        /// read without a length check, so the message must have at least eight lines or the array
        /// access throws IndexOutOfRangeException.
        /// </summary>
        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForTargetFile - 2]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData(m_ArrayOfMessageLines[m_intLineForAuthorizedSourceDirectoriesList]);
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            ProcessAdditionalInfoData("");
        }

        /// <summary>
        /// Adds the user, device, file, program, message and additional program info columns to the
        /// common ones, matching the groups AddUnCommonData fills from real lines.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.TargetFile:
                    case FieldOffset.SourceFile:
                    case FieldOffset.SourceFileSize:
                    case FieldOffset.SourceFileLastWrite:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.Message:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }
    public class secRMMEventSourceFileExtensionAuthorizationFailed : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 505;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;
        private const int m_intLineForAuthorizedSourceFileExtensionList = 7;

        public const string m_stringEventName = "SOURCE FILE EXTENSION AUTHORIZATION";
        #endregion

        public secRMMEventSourceFileExtensionAuthorizationFailed(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForTargetFile - 2]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData(m_ArrayOfMessageLines[m_intLineForAuthorizedSourceFileExtensionList]);
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            ProcessAdditionalInfoData("");
        }

        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.TargetFile:
                    case FieldOffset.SourceFile:
                    case FieldOffset.SourceFileSize:
                    case FieldOffset.SourceFileLastWrite:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.Message:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    /// <summary>
    /// Event 503. The first lines sit where they do for 504, but there is no list line and the
    /// program line may be absent.
    /// </summary>
    public class secRMMEventUnknownSourceFailed : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 503;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;

        public const string m_stringEventName = "UNKNOWN SOURCE";
        #endregion

        public secRMMEventUnknownSourceFailed(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForTargetFile - 2]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            // Length > 6 means index 6 exists. A six-line message (indexes 0 to 5) yields an empty
            // program instead of an exception.
            if (m_ArrayOfMessageLines.Length > m_intLineForProgram)
            {
                ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            }
            else
            {
                ProcessProgramData("");
            }
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            ProcessAdditionalInfoData("");
        }

        /// <summary>
        /// Omits Message because ProcessMessageData always receives an empty string for this event.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.TargetFile:
                    case FieldOffset.SourceFile:
                    case FieldOffset.SourceFileSize:
                    case FieldOffset.SourceFileLastWrite:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    public class secRMMEventUserIdAuthorizationFailedOnline : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 509;
        private const int m_intLineForUser = 3;
        private const int m_intLineForAdditionalEventInfo = 4;

        public const string m_stringEventName = "USER AUTHORIZATION";

        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";
        #endregion

        public secRMMEventUserIdAuthorizationFailedOnline(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        /// <summary>
        /// Device comes from m_intLineForUser - 2, so 3 - 2 = 1. Only the additional info is
        /// guarded by a length check.
        /// </summary>
        public override void AddUnCommonData()
        {
            string stringAdditionalEventInfo = "";
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForUser - 2]);
            ProcessFilesData("", "");
            ProcessProgramData("");
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            if ((m_ArrayOfMessageLines.Length >= 5) && (m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].IndexOf(m_stringAdditionalEventInfoTag, StringComparison.CurrentCultureIgnoreCase) != -1))
            {
                stringAdditionalEventInfo = m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].Replace(m_stringAdditionalEventInfoTag, "", StringComparison.CurrentCultureIgnoreCase);
            }
            
            ProcessAdditionalInfoData(stringAdditionalEventInfo);
        }

        /// <summary>
        /// Lists the device columns but no file, program name or message columns, since those
        /// groups receive empty strings here.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    public class secRMMEventUserAuthorizationFailed : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 500;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;
        private const int m_intLineForAuthorizedUsersList = 7;

        public const string m_stringEventName = "USER AUTHORIZATION";
        #endregion

        public secRMMEventUserAuthorizationFailed(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        /// <summary>
        /// At least eight lines are required, because indexes 1 and 3 to 7 are read without a
        /// length check.
        /// </summary>
        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForTargetFile - 2]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData(m_ArrayOfMessageLines[m_intLineForAuthorizedUsersList]);
            ProcessPropertyAndConfigurationData("","","","","","");
            ProcessAdditionalInfoData("");
        }

        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.TargetFile:
                    case FieldOffset.SourceFile:
                    case FieldOffset.SourceFileSize:
                    case FieldOffset.SourceFileLastWrite:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.Message:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    public class secRMMEventWriteCompleted : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 402;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;
        private const int m_intLineForAdditionalEventInfo = 7;
        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";
        public const string m_stringEventName = "WRITE COMPLETED";
        #endregion

        public secRMMEventWriteCompleted(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        /// <summary>
        /// The extra-info line index 7 and its tag go to the base PreProcessAdditionalInfoData, and
        /// its result is what ProcessAdditionalInfoData receives.
        /// </summary>
        public override void AddUnCommonData()
        {
            string stringAdditionalEventInfo = "";
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForTargetFile - 2]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            stringAdditionalEventInfo = PreProcessAdditionalInfoData(m_intLineForAdditionalEventInfo, m_stringAdditionalEventInfoTag);
            ProcessAdditionalInfoData(stringAdditionalEventInfo);
        }

        /// <summary>
        /// Omits Message because this event passes an empty message.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.TargetFile:
                    case FieldOffset.SourceFile:
                    case FieldOffset.SourceFileSize:
                    case FieldOffset.SourceFileLastWrite:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    public class secRMMEventWriteStart : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 401;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;

        public const string m_stringEventName = "WRITE STARTED";
        #endregion

        public secRMMEventWriteStart(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForTargetFile - 2]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            ProcessAdditionalInfoData("");
        }

        /// <summary>
        /// Same column set as event 402.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.TargetFile:
                    case FieldOffset.SourceFile:
                    case FieldOffset.SourceFileSize:
                    case FieldOffset.SourceFileLastWrite:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }

    public class secRMMEventBlockProgramsOnDevice : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 514;
        private const int m_intLineForUser = 3;
        private const int m_intLineForProgram = 4;

        public const string m_stringEventNameProgram = "BLOCK PROGRAMS ON DEVICE ACTIVE";
        public const string m_stringEventNameMacro = "BLOCK MACROS ON DEVICE ACTIVE";
        #endregion

        /// <summary>
        /// Static because the constructor calls it inside its base(...) initializer, where instance
        /// members cannot be used yet. It returns the macro name when the message contains that
        /// phrase (case-insensitive, current culture), and otherwise the program name, so a message
        /// with neither phrase is named as the program variant.
        /// </summary>
        static private string GetEventName(string stringMessage_in)
        {
            string stringEventName = null;

            if (stringMessage_in.IndexOf(m_stringEventNameMacro, StringComparison.CurrentCultureIgnoreCase) == -1)
            {
                stringEventName = m_stringEventNameProgram;
            }
            else
            {
                stringEventName = m_stringEventNameMacro;
            }
            return stringEventName;
        }
        public secRMMEventBlockProgramsOnDevice(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, GetEventName(stringMessage_in))
        {
        }

        /// <summary>
        /// Device comes from m_intLineForUser - 2, so 3 - 2 = 1. Indexes up to 4 are read without a
        /// check, so at least five lines are required.
        /// </summary>
        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForUser - 2]);
            ProcessFilesData("", "");
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            ProcessAdditionalInfoData("");
        }

        /// <summary>
        /// Includes ProgramName but not ProgramPID, which the file-transfer events list.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.Drive:
                    case FieldOffset.Volume:
                    case FieldOffset.DeviceDescription:
                    case FieldOffset.SerialNumber:
                    case FieldOffset.Model:
                    case FieldOffset.InternalID:
                    case FieldOffset.ProgramName:
                    case FieldOffset.AdditionalProgramInfo:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }
    public class secRMMEventConfiguration : secRMMEventBaseClass
    {
        #region "Private members"
        public const long m_longEventCode = 701;
        private const int m_intLineForUser = 1;
        private const int m_intLineForConfigurationAction = 2;
        private const int m_intLineForConfigurationName = 3;
        private int m_intLineForConfigurationStatus = 4;
        private int m_intLineForAdditionalEventInfo = 5;
        public const string m_stringEventName = "Configuration change";
        private const string m_stringConfigurationNameKeyword = "Configuration name: ";
        private const string m_stringConfigurationActionKeyword = "Action: secRMM Configuration ";
        private const string m_stringConfigurationOperationStatusKeyword = "Status: ";

        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";
        #endregion

        public secRMMEventConfiguration(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        public override void AddUnCommonData()
        {
            // Process UNCOMMON values for THIS Event
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData("");
            ProcessFilesData("", "");
            ProcessProgramData("");
            ProcessMessageData("");
            ProcessConfigurationData();
            if (m_ArrayOfMessageLines.Length >= m_intLineForAdditionalEventInfo + 1)
            {
                ProcessAdditionalInfoData(m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].Replace(m_stringAdditionalEventInfoTag, ""));
            }
        }

        /// <summary>
        /// Strips the labels from the name, action and status lines. The configuration name goes in
        /// the fifth argument, the slot the property event fills with its set-for text, while the
        /// property name, value and previous value are passed empty.
        /// </summary>
        private void ProcessConfigurationData()
        {
            string stringConfigurationName = "";
            string stringConfigurationAction = "";
            string stringConfigurationStatus = "";

            stringConfigurationName = m_ArrayOfMessageLines[m_intLineForConfigurationName].Replace(m_stringConfigurationNameKeyword, "");
            stringConfigurationAction = m_ArrayOfMessageLines[m_intLineForConfigurationAction].Replace(m_stringConfigurationActionKeyword, "");
            stringConfigurationStatus = m_ArrayOfMessageLines[m_intLineForConfigurationStatus].Replace(m_stringConfigurationOperationStatusKeyword, "");
            ProcessPropertyAndConfigurationData("", stringConfigurationAction, "", "", stringConfigurationName, stringConfigurationStatus);
        }

        /// <summary>
        /// Same column list as the property change event, since both fill the shared
        /// property/configuration group.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool boolReturnValue = true;

            if (!SupportsColumnCommon(intColumnNumber_in))
            {
                switch ((FieldOffset)intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.PropertyName:
                    case FieldOffset.PropertyAction:
                    case FieldOffset.PropertyValue:
                    case FieldOffset.PreviousPropertyValue:
                    case FieldOffset.ConfigurationTarget:
                    case FieldOffset.PropertyOperationStatus:
                        boolReturnValue = true;
                        break;
                    default:
                        boolReturnValue = false;
                        break;
                }
            }
            return boolReturnValue;
        }
    }
}
