using System;

namespace secRMMParsing
{
    /// <summary>
    /// Parses the event with code 403. Only the user line, at index 3, and the base class device
    /// line are read from the message.
    /// </summary>
    public class secRMMEventOffline : secRMMEventBaseClass
    {
        #region constants
        
        public const long m_longEventCode = 403;
        private const int m_intLineForUser = 3;
        public const string m_stringEventName = "OFFLINE";

        #endregion constants

        #region public methods
        
        public secRMMEventOffline(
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
        /// 0: User(SID), 1: InternalID
        /// The object base class is initialized by the time
        /// this method is called.
        /// </summary>
        public override void AddUnCommonData()
        {
            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForDevice]);
            // Every Process call is still made, with empty strings where this event has no data,
            // so the same call sequence runs for every event type.
            ProcessFilesData("", "");
            ProcessProgramData("");
            ProcessMessageData("");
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
                // Only user and device columns are listed beyond the common ones, matching the two
                // calls above that receive real lines. An undefined column number casts fine and
                // returns false.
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
