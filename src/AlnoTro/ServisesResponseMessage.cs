using System.Collections.Generic;

namespace AlnoTro {
    /// <summary>
    /// Singleton that maps server response codes to message names.
    /// </summary>
    public class ServisesResponseMessage {
        private Dictionary<string, string> stringMaping = null;
        private Dictionary<int, string> intMapping = null;
        private Dictionary<eResponseCode, string> enumMapping = null;

        private string[] ResponseMessage = {"SUCCESS",
                                            "INVALID_CREDENTIALS",
                                            "INVALID_FIELD_VALUES",
                                            "DEVICE_REGISTERED_AND_CONNECTED",
                                            "FAILED",
                                            "INTERNAL_ERROR" };

        //---instance for singleton pattern--//
        private static ServisesResponseMessage instance = null;
        private ServisesResponseMessage() {
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same one afterwards.
        /// </summary>
        public static ServisesResponseMessage GetInstance() {
            if (instance != null)
                return instance;
            instance = new ServisesResponseMessage();
            return instance;
        }

        /// <summary>
        /// 100 - Success i.e, when Success responsecode = 100, then Responsemessage = "SUCCESS"
        /// 101 - Invalid crendential i.e, when Success responsecode = 101, then Responsemessage = "INVALID_CREDENTIALS"
        /// 102 - Invalid field values ie, when responsecode = 102, then Responsemessage = "INVALID_FIELD_VALUES"
        /// 103 - Device alrady registered and connected ie, when responsecode = 103, then Responsemessage = "DEVICE_REGISTERED_AND_CONNECTED"
        /// 104 - Failed ie, when responsecode = 104, then Responsemessage = "FAILED"
        /// 105 - Any Internal Errors then , when responsecode = 105, then Responsemessage = "INTERNAL_ERROR"
        /// </summary>
        /// <param name="index"> three digit integer which represents Response Code</param>
        /// <returns></returns>
        public string this[int index] {
            // Codes of 100 and above are shifted to a zero-based index, so 103 gives 3,
            // "DEVICE_REGISTERED_AND_CONNECTED". Values 0 to 5 index directly; anything outside 0
            // to 5 after the shift throws IndexOutOfRangeException.
            get {
                if (index >= 100) index -= 100;
                return this.ResponseMessage[index];
            }
        }
    }
}
