using System;

namespace secRMMParsing
{
    /// <summary>
    /// Parses event 510. It shares its event name with event 511, so only m_longEventCode tells the
    /// two apart. Only the user, device and optional additional-info lines are read.
    /// </summary>
    public class secRMMEventBlockCdDvdWritesFailedOnline : secRMMEventBaseClass
    {
        #region constants
        
        public const long m_longEventCode = 510;
        private const int m_intLineForUser = 3;
        private const int m_intLineForAdditionalEventInfo = 4;
        public const string m_stringEventName = "BLOCK CD/DVD WRITES ACTIVE";

        /// <summary>
        /// The trailing space is part of the tag, so removing the tag also strips the space before
        /// the value.
        /// </summary>
        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";

        #endregion constants

        #region public methods
        
        public secRMMEventBlockCdDvdWritesFailedOnline(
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
        /// The object base class is initialized by the time
        /// this method is called.
        /// </summary>
        public override void AddUnCommonData()
        {
            string stringAdditionalEventInfo = "";

            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForDevice]);
            // Sections this event does not carry are still processed, with empty input.
            ProcessFilesData("", "");
            ProcessProgramData("");
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");

            if ((m_ArrayOfMessageLines.Length >= m_intLineForAdditionalEventInfo + 1) &&
                (m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].IndexOf(
                m_stringAdditionalEventInfoTag, StringComparison.CurrentCultureIgnoreCase) != -1))
            {
                // Every occurrence of the tag is removed, not only a leading one. Example:
                // "additional event info: X" becomes "X".
                stringAdditionalEventInfo = m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].Replace(
                    m_stringAdditionalEventInfoTag, "", StringComparison.CurrentCultureIgnoreCase);
            }

            // This is called even when the line or tag is absent, and then gets an empty string.
            ProcessAdditionalInfoData(stringAdditionalEventInfo);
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

            // Common columns count as supported without consulting the list below.
            if (bCommonColumn == false)
            {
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
                    case FieldOffset.AdditionalProgramInfo:
                        bSupportsColumn = true;
                        break;

                    // Any other value, including an int outside FieldOffset, is unsupported.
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
