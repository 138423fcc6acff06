using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Completes a process in the background.
    /// </summary>
    public class ProcessWorker : INotifyPropertyChanged {

        #region Events

        /// <summary> The event the is raised when the ProcessWorker's progress is updated. /// </summary> 
        public event ProgressChangedDelegate ProgressChanged;
        /// <summary> The event the is raised when the ProcessWorker has completed. /// </summary> 
        public event ProcessEndDelegate ProcessCompleted;
        /// <summary> The event the is raised when the ProcessWorker is starting. /// </summary> 
        public event ProcessDelegate ProcessStarted;
        #endregion

        #region Fields

        private int m_ProgressCounter;
        private bool m_IsProcessing = false;
        private bool m_HasComments;
        /// <summary>
        /// Every StartProcess resets this to 100, so a different maximum must be set after the
        /// process starts.
        /// </summary>
        private int m_MaxProgress = 100;

        private object m_ProcessKey = null;

        private double m_ProcessPercentage = 0;

        private Thread m_ProcessThread = null;

        /// <summary>
        /// There is one slot: a later SetPostProcess replaces an earlier one, and null turns it
        /// off.
        /// </summary>
        private Action m_InnerPostProcess = null;

        /// <summary>
        /// This default shows only until the first process ends. After each process, Name becomes
        /// empty rather than returning to this default.
        /// </summary>
        private string m_ProcessName = "Default_Process_Name";
        private string m_Comments = string.Empty;

        private bool m_IsIndeterminate;
        private bool m_IsCancelled;
        private bool m_IsCancellable;

        #endregion

        #region Properties

        /// <summary> Gets whether the ProcessWorker is processing. /// </summary> 
        public bool IsProcessing { get { return m_IsProcessing; } private set { m_IsProcessing = value; NotifyPropertyChanged("IsProcessing"); } }

        /// <summary>
        /// This class only stores and reports it, and StartProcess clears it.
        /// </summary>
        public bool IsIndeterminate {
            get { return m_IsIndeterminate; }
            set {
                m_IsIndeterminate = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsIndeterminate"));
            }
        }

        /// <summary> Gets or sets the maximum value of progress when a method is completing. /// </summary> 
        public int MaxProgress { get { return m_MaxProgress; } set { m_MaxProgress = value; UpdateProgressPercentage(); NotifyPropertyChanged("MaxProgress"); } }

        /// <summary> Gets whether the ProcessWorker has comments. /// </summary> 
        public bool HasComments { get { return m_HasComments; } private set { m_HasComments = value; NotifyPropertyChanged("HasComments"); } }

        /// <summary> Gets the name of the process running on the ProcessWorker.</summary>
        public string Name { get { return m_ProcessName; } private set { m_ProcessName = value; NotifyPropertyChanged("Name"); } }
        /// <summary> Gets the comments from the process running on the ProcessWorker.</summary>
        public string Comments { get { return m_Comments; } private set { if (!string.IsNullOrEmpty(value)) HasComments = true; else HasComments = false; m_Comments = value; NotifyPropertyChanged("Comments"); } }

        /// <summary> Gets the progress of the process running on the ProcessWorker. /// </summary> 
        public int Progress { get { return m_ProgressCounter; } private set { m_ProgressCounter = value; UpdateProgressPercentage(); NotifyPropertyChanged("Progress"); } }
        /// <summary> Gets the object key that was passed to StartProcess for the process currently executing. /// </summary> 
        public object ProcessKey { get { return m_ProcessKey; } private set { m_ProcessKey = value; NotifyPropertyChanged("ProcessKey"); } }
        /// <summary> Gests the current progress of the process running on the ProcessWorker as a percentage value (between 0 and 100). /// </summary> 
        public double ProgressPercentage { get { return m_ProcessPercentage; } private set { m_ProcessPercentage = value; NotifyPropertyChanged("ProgressPercentage"); } }

        /// <summary>
        /// This class only clears it at start and never reads it. Stopping on cancel is left to the
        /// start delegate.
        /// </summary>
        public bool IsCancelled {
            get { return m_IsCancelled; }
            set {
                m_IsCancelled = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsCancelled"));
            }
        }

        /// <summary>
        /// Every StartProcess clears this, so a start delegate that supports cancelling must set it
        /// again.
        /// </summary>
        public bool IsCancellable {
            get { return m_IsCancellable; }
            set {
                m_IsCancellable = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsCancellable"));
            }
        }

        #endregion

        /// <summary> Starts this ProcessWorker with the supplied key, name, comments, argument and start delegate. /// </summary> /// <param name="key">A key to identifiy the process when ProcessCompleted is raised (useful if using one demultiplexed instance of ProcessWorker's ProcessCompleted to get ready notifications).</param>
        /// <param name="name">The name of the process.</param>
        /// <param name="comments">The current status of the process (e.g. ()).</param>
        /// <param name="argument">The argument to pass to the start delegate on the ProcessWorkers thread.</param>
        /// <param name="startDelegate">The logic to execute on the ProcessWorkers thread.</param>
        public bool StartProcess(object key, string name, string comments, object argument, ProcessStartDelegate startDelegate, ProcessStartDelegate completionCallback) {
            // IsProcessing turns true here, before the work is queued, so a second start waits
            // for this process to end.
            if (IsProcessing)
                return false;
            IsProcessing = true;
            Name = name;
            Comments = comments;

            ProcessKey = key;

            // MaxProgress is set before Progress, so the percentage is recomputed against 100 and
            // comes to 0.
            MaxProgress = 100;
            Progress = 0;
            IsIndeterminate = false;

            IsCancelled = false;
            IsCancellable = false;

            // The array order must match the unpacking in ProcessThread: start delegate, argument,
            // completion callback.
            ThreadPool.QueueUserWorkItem(ProcessThread, new object[] { startDelegate, argument, completionCallback });
            return true;
        }

        /// <summary> Starts this ProcessWorker with the supplied key, name, comments, argument and start delegate, without a completion callback. </summary>
        public void StartProcess(object key, string name, string comments, object argument, ProcessStartDelegate startDelegate) {
            // The bool result, false when a process is already running, is dropped here.
            StartProcess(key, name, comments, argument, startDelegate, null);
        }

        /// <summary> Updates the comments for the currently executing process. /// </summary> /// <param name="newComments" />
        public void Update(string newComments) {
            if (newComments != null) {
                // Null keeps the existing comments. An empty string clears them and sets
                // HasComments to false.
                this.Comments = newComments;
            }
            HasComments = !string.IsNullOrEmpty(Comments);


        }

        /// <summary> Updates the progress and comments for the currently executing process. If newComments is null, does not update the comments. </summary> /// <param name="newProgress" />
        /// <para>The new progress value.</para>
        /// <param name="newComments" />
        /// <para>The new comments.</para>
        public void Update(int newProgress, string newComments) {
            // Comments can remain unchanged.
            if (newComments != null) {
                this.Comments = newComments;
            }

            HasComments = !string.IsNullOrEmpty(Comments);

            // Progress is not clamped to MaxProgress.
            Progress = newProgress;

            if (ProgressChanged != null) {
                // Raised synchronously on the thread that called Update.
                ProgressChanged(this);
            }
        }

        /// <summary> Updates the progress for the currently executing process. /// </summary> /// <param name="newProgress" />
        public void Update(int newProgress) {
            Update(newProgress, null);
        }

        /// <summary> Setting this method causes a post process to execute on the ProcessWorker's thread after the process has completed, but before the completion event triggers. /// The method can only be set while a process is executing.
        /// </summary>
        /// <param name="postProcess" />
        public void SetPostProcess(Action postProcess) {
            // Nothing checks IsProcessing here, so a post process set while idle runs after the
            // next process.
            m_InnerPostProcess = postProcess;
        }


        #region Private Members
        /// <summary>
        /// This runs on a thread-pool thread, so ProcessStarted, ProcessCompleted, the callback and
        /// every PropertyChanged raised here reach their handlers on that thread.
        /// </summary>
        private void ProcessThread(object input) {
            // Get our arguments
            object[] inp = input as object[];

            ProcessStartDelegate startDelegate = inp[0] as ProcessStartDelegate;
            object argument = inp[1];
            ProcessStartDelegate completionCallback = inp[2] as ProcessStartDelegate;

            // ProcessKey is read when the work begins, so this output carries the key of this run.
            ProcessWorkerOutputArgs output = new ProcessWorkerOutputArgs(ProcessKey);

            if (ProcessStarted != null) {
                ProcessStarted(this, argument);
            }
            // Runs synchronously; everything below waits for it to return. An exception it throws
            // ends the process and is handed on in output.Output.
            try {
                startDelegate(this, argument, output);
            } catch (Exception ex) {
                output.Output = ex;
            }
            // State is reset and IsProcessing is cleared before the post process and the
            // completion events, so those handlers can start a new process.
            Progress = 0;
            Name = "";
            Comments = "";
            IsProcessing = false;

            // If the caller wants to execute another process before the ProcessCompleted event has executed.
            Action postProcess = m_InnerPostProcess;
            if (postProcess != null) {
                // Cleared before running, so it does not run again for the next process and a post
                // process that the next process sets is kept.
                m_InnerPostProcess = null;
                postProcess();
            }

            if (ProcessCompleted != null) {
                // The order is post process, then ProcessCompleted, then the per-call completion
                // callback. All of them get the same output object.
                ProcessCompleted(this, argument, output);
            }

            if (completionCallback != null) {
                completionCallback(this, argument, output);
            }
        }

        private void UpdateProgressPercentage() {
            // A zero maximum gives 0% instead of dividing by zero. Example: Progress 25 of
            // MaxProgress 50 gives 50.0. Progress 150 of 100 gives 150.0, since nothing clamps it.
            if (MaxProgress == 0) {
                ProgressPercentage = 0;
            } else {
                ProgressPercentage = ((double)Progress / MaxProgress) * 100.0;
            }
            NotifyPropertyChanged("ProgressPercentage");
        }

        #region INotifyPropertyChanged Members

        /// <summary> Notifies all listening event handlers that the propterty with the supplied name as has changed. /// </summary> /// <param name="propertyName" />
        public void NotifyPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary> The event raised when a property has changed. /// </summary> 
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #endregion
        #region Delegates
        /// <summary> Denotes delegate the descibes a method that is called when a process is starting on the ProcessWorkers thread. /// </summary> /// <param name="sender" />
        /// <para>The ProcessWorker on which the method is executing.</para>
        /// <param name="argument" />
        /// <para>The argument passed to ProcessWorker's StartProcess method that started the method.</para>
        ///
        public delegate void ProcessDelegate(ProcessWorker sender, object argument);


        /// <summary> Denotes a delegate that describes a the method that is called when the progress of a process is updated. /// </summary> /// <param name="sender" />
        public delegate void ProgressChangedDelegate(ProcessWorker sender);

        /// <summary> Denotes a delegate that describes the method that is called when the processing is complete. </summary> /// <param name="sender" />
        /// <para>The ProcessWorker on which the method is executing.</para>
        /// <param name="argument" />
        /// <para>The argument passed to ProcessWorker's StartProcess.</para>
        /// <param name="output" />
        /// <para>Contains the ProcessKey that identifies the process.</para>
        public delegate void ProcessEndDelegate(ProcessWorker sender, object argument, ProcessWorkerOutputArgs output);

        /// <summary> Denotes a delegate that describes the method that is called when the processing is started. </summary> /// <param name="sender" />
        /// <para>The ProcessWorker on which the method is executing.</para>
        /// <param name="argument" />
        /// <para>The argument passed to ProcessWorker's StartProcess.</para>
        /// <param name="output" />
        /// <para>Contains the ProcessKey that identifies the process.</para>
        public delegate void ProcessStartDelegate(ProcessWorker sender, object argument, ProcessWorkerOutputArgs output);
        #endregion
    }



}
