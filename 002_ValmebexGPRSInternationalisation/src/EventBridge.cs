using System.Collections.Generic;

namespace Valmebex.GPRSInternationalisation
{
    /// <summary>
    /// Which String Event Argument carrying a single string. 
    /// </summary>
    public class StringEventArgs : System.EventArgs
    {
        /// <summary>
        /// The error message.
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// The message is stored as given, and null is accepted.
        /// </summary>
        public StringEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }

    /// <summary>
    /// Which String Event Argument carrying a List of Strings. 
    /// </summary>
    public class StringListEventArgs : System.EventArgs
    {
        /// <summary>
        /// The error message list.
        /// </summary>
        public List<string> ErrorMessageList;

        /// <summary>
        /// The list reference is kept, not copied, so changes made by the sender are visible to
        /// handlers.
        /// </summary>
        public StringListEventArgs(List<string> errorMessageList)
        {
            ErrorMessageList = errorMessageList;
        }
    }

    /// <summary>
    /// Which Event Argument carrying either a True or False. 
    /// </summary>
    public class BoolEventArgs : System.EventArgs
    {
        /// <summary>
        /// The enable.
        /// </summary>
        public bool Enable;

        /// <summary>
        /// The flag is exposed as a public field.
        /// </summary>
        public BoolEventArgs(bool a_enable)
        {
            Enable = a_enable;
        }
    }

    #region Event Delegates
    /// <summary>
    /// Contains methods used to bridge events with arguments that contain a variable
    /// which is to be updated in the GUI.
    /// </summary>        
    public delegate void BoolEventHandler(BoolEventArgs args);
    /// <summary>
    /// Unlike BoolEventHandler, the string handlers also receive the sender object.
    /// </summary>
    public delegate void StringEventHandler(object obj, StringEventArgs args);
    public delegate void StringListEventHandler(object obj, StringListEventArgs args);
    #endregion
}
