using System;

namespace secRMMParsing
{
    /// <summary>
    /// Event 515 uses the same line layout as event 513: target file 3, source file 4, user 5,
    /// program 6, message 7, additional info 8.
    /// </summary>
    public class secRMMEventAllowRMSFilesOnly : secRMMEventBaseClass
    {
        // CONSTANTS SPECIFIC TO THIS TYPE OF EVENT
        public const long m_longEventCode = 515;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4;
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;
        private const int m_intLineForMessageData = 7;
        private const int m_intLineForAdditionalEventInfo = 8;
        public const string m_stringEventName = "ALLOW RMS FILES ONLY ACTIVE";
        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";

        // CONSTRUCTOR.  ONLY TO BE USED WITH THE ADDNEW() METHOD OF THE CONTAINER CLASS
        public secRMMEventAllowRMSFilesOnly(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
            // NOTE THAT THE FIELDS OF THE MESSAGE HAVE ALL BEEN SPLIT INTO AN ARRAY.
        }

        // FUNCTIONS REQUIRED BY THE INTERFACE
	
		// Process_Type_Specific_Data
        public override void AddUnCommonData()
        {
			// The calls must stay in FieldOffset order because each AddValue appends to a
			// positional list. Swapping two calls shifts every later column.
			ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
			ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForDevice]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
			ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
			ProcessMessageData(m_ArrayOfMessageLines[m_intLineForMessageData]);
			ProcessPropertyAndConfigurationData("", "", "", "", "", "");
			// Runs after ProcessProgramData so the program's extra text is joined in front of the
			// additional event info.
			ProcessAdditionalInfoData(PreProcessAdditionalInfoData(m_intLineForAdditionalEventInfo, m_stringAdditionalEventInfoTag));
		}

        // Function for indicating whether or not this event suports the specified column
        public override bool SupportsColumn(int intColumnNumber_in)
        {
			bool blnTemp = true;

			// Check the common stuff
			bool blnResult = SupportsColumnCommon(intColumnNumber_in);

			if( blnResult == false )
			{	// The column number was not one of the common wrappers for secRMM and secRMMActivity
				// Property and configuration columns (19 to 24) fall to default and are hidden
				// under OnlyRelevantColumns.
				switch((FieldOffset)intColumnNumber_in)
				{	case FieldOffset.User:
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
						blnTemp = true;
						break;
					default:
						blnTemp = false;
						break;
				}
			}

			return blnTemp;
		}
    }
}
