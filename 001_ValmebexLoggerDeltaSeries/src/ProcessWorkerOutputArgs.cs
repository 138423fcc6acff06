namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Encapsulates the output of the ProcessWorker when a process completes. Contains the process key. /// </summary> 
    public class ProcessWorkerOutputArgs {
        /// <summary>
        /// The constructor always replaces this initializer, so ProcessKey is exactly the key
        /// passed in, null included.
        /// </summary>
        private object m_ProcessKey = "";
        /// <summary>
        /// Null until the start delegate sets it, or the exception that the start delegate threw.
        /// Completion handlers read it from this same instance.
        /// </summary>
        private object m_Output;

        /// <summary> Gets the process key. /// </summary> 
        public object ProcessKey { get { return m_ProcessKey; } }
        /// <summary> Initializes a new instance of ProcessWorkerOutputArgs with the supplied process key. /// </summary> /// <param name="key" />
        public ProcessWorkerOutputArgs(object key) {
            m_ProcessKey = key;
        }

        /// <summary> Gets or sets an object that can be used to pass values around. /// </summary> 
        public object Output { get { return m_Output; } set { m_Output = value; } }
    }

}
