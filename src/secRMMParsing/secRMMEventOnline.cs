using System;

namespace secRMMParsing
{
    public class secRMMEventOnline : secRMMEventBaseClass
    {
        #region constants
        
        public const long m_longEventCode = 400;
        private const int m_intLineForUser = 3;
        private const int m_intLineForAdditionalInfo = 4;
        public const string m_stringEventName = "ONLINE";

        public const string m_stringAdditionalSmartPhoneInfoPrefix = "Additional SmartPhone Info:";
        public const string m_stringAdditionalBitLockerInfo = "BitLocker";
        public const string m_stringAdditionalCdDvdInfoPrefix = "Additional CD/DVD Info:";
        public const string m_stringAdditionalHypervisorPrefix = "Hypervisor:";
        public const string m_stringAdditionalDeviceMountedOnPrefix = "Device mounted on:";

        #endregion constants

        #region public methods
        
        public secRMMEventOnline(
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
            string stringAdditionalInfo = "";

            ProcessUserData(m_ArrayOfMessageLines[m_intLineForUser]);
            ProcessDeviceData(m_ArrayOfMessageLines[m_intLineForDevice]);
            ProcessFilesData("", "");
            ProcessProgramData("");
            ProcessMessageData("");
            ProcessPropertyAndConfigurationData("", "", "", "", "", "");

            if (m_ArrayOfMessageLines.Length >= m_intLineForAdditionalInfo + 1)
            {
                // The first match wins, in the order written, so a line that contains both the
                // SmartPhone marker and "BitLocker" is stored as SmartPhone info.
                if (m_ArrayOfMessageLines[m_intLineForAdditionalInfo].IndexOf(m_stringAdditionalSmartPhoneInfoPrefix, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    //SmartPhone line found
                    stringAdditionalInfo = m_ArrayOfMessageLines[m_intLineForAdditionalInfo].Replace(
                        m_stringAdditionalSmartPhoneInfoPrefix, "", StringComparison.CurrentCultureIgnoreCase);
                }
                else if (m_ArrayOfMessageLines[m_intLineForAdditionalInfo].IndexOf(m_stringAdditionalBitLockerInfo, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    //BitLocker line found
                    stringAdditionalInfo = m_ArrayOfMessageLines[m_intLineForAdditionalInfo];
                }
                else if (m_ArrayOfMessageLines[m_intLineForAdditionalInfo].IndexOf(m_stringAdditionalCdDvdInfoPrefix, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    //CD/DVD line found
                    stringAdditionalInfo = m_ArrayOfMessageLines[m_intLineForAdditionalInfo];
                }
                else if (m_ArrayOfMessageLines[m_intLineForAdditionalInfo].IndexOf(m_stringAdditionalHypervisorPrefix, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    //Hypervisor line found
                    stringAdditionalInfo = m_ArrayOfMessageLines[m_intLineForAdditionalInfo];
                }
                else if (m_ArrayOfMessageLines[m_intLineForAdditionalInfo].IndexOf(m_stringAdditionalDeviceMountedOnPrefix, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    //Device mounted on line found
                    stringAdditionalInfo = m_ArrayOfMessageLines[m_intLineForAdditionalInfo];
                }
            }

            //BitLocker info can also be part of the user line
            int intBitLockerPosition = m_ArrayOfMessageLines[m_intLineForUser].IndexOf(m_stringAdditionalBitLockerInfo, StringComparison.CurrentCultureIgnoreCase);
            if (intBitLockerPosition != -1)
            {
                stringAdditionalInfo = m_ArrayOfMessageLines[m_intLineForUser].Substring(intBitLockerPosition);
            }

            ProcessAdditionalInfoData(stringAdditionalInfo);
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
