using System;

namespace Valmebex.GPRSInternationalisation
{
    /// <summary>
    /// Options that can be set using command-line switches to control the application
    /// behaviour for testing and development.
    /// </summary>
    public static class ModeSwitches
    {
        /// <summary>
        /// Initializes the ModeSwitches class.
        /// </summary>
        static ModeSwitches()
        {
            // Runs once, on first use of any member. Each argument is upper-cased, so "-dev" and
            // "-Dev" also match. The two switches are independent, and repeating one has no
            // further effect.
            foreach (string argument in Environment.GetCommandLineArgs())
            {
                if (argument.ToUpper() == "-DEV")
                {
                    IsDeveloperMode = true;
                }
                if (argument.ToUpper() == "-FTP")
                {
                    IsCustomFtpMode = true;
                }

            }

        }

        /// <summary>
        /// Gets a value indicating if developer mode is enabled. Some operations such as 
        /// FTP settings upload may not be possible.
        /// </summary>
        public static bool IsDeveloperMode { get; private set; }
        /// <summary>
        /// Gets a value indicating if any additional output should be provided for
        /// debugging purposes.
        /// </summary>        
        public static bool IsDebug { get { return false; } }
        /// <summary>
        /// Gets a value indicating if custom FTP settings should be provided by the user.
        /// </summary>
        public static bool IsCustomFtpMode { get; private set; }
    }
}
