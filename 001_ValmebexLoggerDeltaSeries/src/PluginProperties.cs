using System.ComponentModel;
using System.Dynamic;


namespace Valmebex.Logger.DeltaSeries
{
    /// <summary> Represents the properties available to be configured by a plugin. </summary>
    public abstract class PluginProperties: INotifyPropertyChanged
    {
        /// <summary> A delegate method that is called when the plugin properties need to be saved. </summary>
        /// <param name="sender">The PluginProperties that it currently being saved.</param>
        public delegate void PluginPropertiesDelegate(PluginProperties sender);

        /// <summary> The event that is raised when the plugin properties need to be saved. </summary>
        public event PluginPropertiesDelegate RequiresSaving;

        /// <summary> The event that is raised when the plugin properties need to be loaded. </summary>
        public event PluginPropertiesDelegate RequiresLoading;

        /// <summary> The method that raises the RequiresSaving event. </summary>
        protected virtual void Save() { if (RequiresSaving != null) RequiresSaving(this); }

        /// <summary> The method that raises the RequiredLoading event. </summary>
        protected virtual void Load() { if (RequiresLoading != null) RequiresLoading(this); }

        #region INotifyPropertyChanged
        /// <summary> The event raised for when a plugin property changes. </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> Notifies listeners of the PrpertyChanged events that a property has changed. </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscriber nothing happens. Save and Load likewise only raise RequiresSaving
            // and RequiresLoading, so the actual storing and reading is done by whoever handles
            // those events, synchronously on the calling thread.
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
