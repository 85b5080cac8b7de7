using System;

namespace secRMMParsing
{
    public class secRMMEventSerialNumberAuthorizationFailedWrite : secRMMEventBaseClass
    {
        #region constants
        
        public const long m_longEventCode = 502;
        private const int m_intLineForTargetFile = 3;
        private const int m_intLineForSourceFile = 4; 
        private const int m_intLineForUser = 5;
        private const int m_intLineForProgram = 6;
        private const int m_intLineForAuthorizedSerialNumbersList = 7;
        public const string m_stringEventName = "SERIAL # AUTHORIZATION";

        #endregion constants

        #region public methods
        
        public secRMMEventSerialNumberAuthorizationFailedWrite(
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
        /// 1: DeviceDescription
        /// 2: SerialNumber
        /// 3: Model
        /// 4: InternalID
        /// 5: TargetFile
        /// 7: SourceFile
        /// 8: SourceFileSize
        /// 9: SourceFileLastWrite
        /// 10: ProgramName
        /// 11: ProgramPID
        /// 13: MessageData
        /// The object base class is initialized by the time
        /// this method is called.
        /// </summary>
        public override void AddUnCommonData()
        {
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForDevice]);
            ProcessFilesData(m_ArrayOfMessageLines[m_intLineForTargetFile], m_ArrayOfMessageLines[m_intLineForSourceFile]);
            ProcessProgramData(m_ArrayOfMessageLines[m_intLineForProgram]);
            // The serial numbers list fills the Message column, which is why Message is listed in
            // SupportsColumn.
            ProcessMessageData(m_ArrayOfMessageLines[m_intLineForAuthorizedSerialNumbersList]);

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
                // Beyond the common columns, this list covers user, device, both file sets,
                // program and message columns. An int that is not a FieldOffset member casts
                // without error and returns false.
                switch ((FieldOffset) intColumnNumber_in)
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
