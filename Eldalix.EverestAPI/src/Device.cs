/*
 * Holds three text values about a device, a description, a hardware identifier and a driver, and
 * only stores and returns them.
 */
namespace Eldalix.EverestAPI
{
    public class Device
    {
        #region Fields

        /// <summary>
        /// All three start as empty strings, so a new Device returns "" rather than null until a
        /// setter runs, and the setters accept null.
        /// </summary>
        private string description = "";
        private string hardwareid = "";
        private string driver = "";

        #endregion


        #region Properties

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public string HardwareID
        {
            get
            {
                return hardwareid;
            }
            set
            {
                hardwareid = value;
            }
        }

        public string Driver
        {
            get
            {
                return driver;
            }
            set
            {
                driver = value;
            }
        }

        #endregion
    }
}
