/*
 * Turns one event record whose message lists a user and a device into the shared column values, by
 * passing chosen message lines to the base-class parsers. It also says which of those columns
 * count as relevant for this event. The base factory builds it when the event id equals the code
 * below, then runs the common data step and only then AddUnCommonData.
 */
namespace secRMMParsing
{
    using System;
    public class secRMMEventAllowBitLockerOnlyAuthorizationFailedOnline : secRMMEventBaseClass
    {
        /// <summary>
        /// Event id that the factory switch in the base class compares against to choose this type.
        /// </summary>
        public const long m_longEventCode = 512;
        private const int m_intLineForUser = 3;
        private const int m_intLineForAdditionalEventInfo = 4;
        public const string m_stringEventName = "ALLOW BITLOCKER ONLY ACTIVE";
        private const string m_stringAdditionalEventInfoTag = "Additional Event Info: ";
        public secRMMEventAllowBitLockerOnlyAuthorizationFailedOnline(long longInstanceId_in, DateTime DateTimeGenerated_in, string stringMachineName_in, string stringMessage_in)
            : base(longInstanceId_in, DateTimeGenerated_in, stringMachineName_in, stringMessage_in, m_stringEventName)
        {
        }
        public override void AddUnCommonData()
        {
            string stringData = "";
            this.ProcessUserData(this.m_ArrayOfMessageLines[m_intLineForUser]);
            this.ProcessDeviceData(this.m_ArrayOfMessageLines[m_intLineForDevice]);
            this.ProcessFilesData("", "");
            this.ProcessProgramData("");
            this.ProcessMessageData("");
            this.ProcessPropertyAndConfigurationData("", "", "", "", "", "");
            // The tagged line is index 4, so at least five lines must exist; otherwise stringData
            // stays "" and the column is empty.
            if (this.m_ArrayOfMessageLines.Length >= 5)
            {
                if (this.m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].IndexOf(m_stringAdditionalEventInfoTag, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    // The tag is removed whatever its case, so "additional event info: x" becomes
                    // "x".
                    stringData = this.m_ArrayOfMessageLines[m_intLineForAdditionalEventInfo].Replace(m_stringAdditionalEventInfoTag, "", StringComparison.CurrentCultureIgnoreCase);
                }
            }
            this.ProcessAdditionalInfoData(stringData);
        }
        /// <summary>
        /// Column numbers are FieldOffset values starting at 1. Event, Time and Computer pass
        /// through the common check, the nine listed here are added, and every other column returns
        /// false.
        /// </summary>
        public override bool SupportsColumn(int intColumnNumber_in)
        {
            bool bRetValue = true;
            bool bCommon = this.SupportsColumnCommon(intColumnNumber_in);
            if (bCommon == false)
            {
                FieldOffset CurrentFieldOffset = (FieldOffset)intColumnNumber_in;
                switch (CurrentFieldOffset)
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
                    bRetValue = true;
                    break;
                default:
                    bRetValue = false;
                    break;
                }
            }
            return bRetValue;
        }
    }
}
