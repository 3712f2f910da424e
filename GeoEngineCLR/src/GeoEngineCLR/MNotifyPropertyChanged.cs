using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace GeoEngineCLR
{
    /// <summary>
    /// Returns the error text for the named property, or null when it is valid.
    /// </summary>
    public delegate string ValidateHandler(object sender, string name);

    /// <summary>
    /// Asks the listener to check the named property and record errors with SetError.
    /// </summary>
    public delegate void ValidateExHandler(object sender, string name);

    /// <summary>
    /// Base of the managed wrappers that the views bind to: property change notices, per-property
    /// validation through the Validate handlers (IDataErrorInfo) and errors set by the ValidateEx
    /// listeners (INotifyDataErrorInfo).
    /// </summary>
    public abstract class MNotifyPropertyChanged : INotifyPropertyChanged, IDataErrorInfo, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, string> m_errors = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public event ValidateHandler Validate;

        public event ValidateExHandler ValidateEx;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }

        protected void raise_ValidateEx(object sender, string name)
        {
            ValidateEx?.Invoke(sender, name);
        }

        /// <summary>
        /// One notice with an empty name, which tells bindings that every property may have
        /// changed.
        /// </summary>
        public void AllPropertiesChanged()
        {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(string.Empty));
        }

        public void SetError(string name, string error)
        {
            m_errors[name] = error;
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
        }

        public void ClearAllErrors()
        {
            List<string> names = new List<string>(m_errors.Keys);
            m_errors.Clear();
            foreach (string name in names)
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
        }

        public bool HasErrors
        {
            get { return m_errors.Count > 0; }
        }

        public IEnumerable GetErrors(string name)
        {
            string error;
            if (name != null && m_errors.TryGetValue(name, out error))
                return new[] { error };
            return null;
        }

        /// <summary>
        /// The first non-null answer of the Validate handlers, else an error set with SetError.
        /// </summary>
        public string this[string name]
        {
            get
            {
                ValidateHandler validate = Validate;
                if (validate != null)
                {
                    foreach (ValidateHandler handler in validate.GetInvocationList())
                    {
                        string error = handler(this, name);
                        if (error != null)
                            return error;
                    }
                }
                string stored;
                return m_errors.TryGetValue(name, out stored) ? stored : null;
            }
        }

        public string Error
        {
            get { return null; }
        }
    }
}
