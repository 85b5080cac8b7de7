using System;

namespace secRMMParsing
{
    public class secRMMEventSafeCopy : secRMMEventBaseClass
    {
        #region constants
        
        public const long m_longEventCode = 800;
        private const int m_intLineForMessage = 1;
        private const int m_intLineForUser = 2;
        private const int m_intLineForProgram = 3;
        public const string m_stringEventName = "SAFECOPY";

        #endregion constants

        #region public methods
        
        public secRMMEventSafeCopy(
            long longInstanceId_in,
            DateTime DateTimeGenerated_in,
            string stringMachineName_in,
            string stringMessage_in)
            :
            base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }

        /// <summary>
        /// This method is called from the base class Init method.
        /// It is used to process the parts of the event message which
        /// are uncommon to all events.
        /// The uncommon data columns are:
        /// 0: User
        /// 10: ProgramName
        /// 11: ProgramPID
        /// 13: MessageData
        /// The object base class is initialized by the time
        /// this method is called.
        /// </summary>
        public override void AddUnCommonData()
        {
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            // No device line is read and device data is passed empty, so SupportsColumn lists no
            // Drive, Volume or other device columns for this event.
            ProcessDeviceData("");
            ProcessFilesData("", "");
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            ProcessMessageData(m_ArrayOfMessageLines[m_intLineForMessage]);

            ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            ProcessAdditionalInfoData("");
        }

        /// <summary>
        /// return true if a specific event type supports a column, given an index
        /// of the column in the CEF structure.
        ///  The constants secRMMEventBaseClass.FieldOffset
        /// correlate to each index available in the CEF structure.
        /// </summary>
        /// <param name="intColumnNumber_in"></param>
        /// <returns></returns>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool bSupportsColumn = true;

            //determine if this is one of the common columns
            bool bCommonColumn = SupportsColumnCommon(intColumnNumber_in);

            if (bCommonColumn == false)
            {
                // Beyond the common columns, only the user, program and message columns are
                // listed. Anything else, including an undefined number cast to FieldOffset,
                // returns false.
                switch ((FieldOffset) intColumnNumber_in)
                {
                    case FieldOffset.User:
                    case FieldOffset.UserSID:
                    case FieldOffset.ProgramName:
                    case FieldOffset.ProgramPID:
                    case FieldOffset.Message:
                        bSupportsColumn = true;
                        break;
                    default:
                        bSupportsColumn = false;
                        break;
                }
            }
            return bSupportsColumn;
        }

        #endregion public methods
    }
}
