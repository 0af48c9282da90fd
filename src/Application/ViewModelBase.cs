namespace Com.DorvoVan.Infrastructure.Application
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
#if CODE_ANALYSIS
    using System.Diagnostics.CodeAnalysis;
#endif
    using System.Runtime.Serialization;
    using System.Threading;

    /// <summary>
    /// A basic implementation of <see cref="INotifyPropertyChanged" />
    /// Adapted from: http://msdn.microsoft.com/en-us/magazine/dd419663.aspx
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Field only used by the implementation of the IDisposable interface, so it is declared here for locality.
        /// </summary>
#if CODE_ANALYSIS
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Field only used by the implementation of the IDisposable interface, so it is declared here for locality.")]
#endif
        private bool disposed = false;

        /// <summary>
        /// Storage for the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase" /> class.
        /// </summary>
        protected ViewModelBase()
        {
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler currentHandler = this.propertyChanged;
                PropertyChangedEventHandler storedHandler;
                do
                {
                    storedHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(storedHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref this.propertyChanged, newHandler, storedHandler);
                }
                while (currentHandler != storedHandler);
            }

            remove
            {
                PropertyChangedEventHandler currentHandler = this.propertyChanged;
                PropertyChangedEventHandler storedHandler;
                do
                {
                    storedHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(storedHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref this.propertyChanged, newHandler, storedHandler);
                }
                while (currentHandler != storedHandler);
            }
        }

        /// <summary>
        /// Gets or sets the name of the display of this element.
        /// </summary>
        public virtual string DisplayName
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets a value indicating whether on invalid property name, the class will throw an exception. This is only used for debug purposes.
        /// </summary>
#if CODE_ANALYSIS
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This property is basically for being overriden by subclasses.")]
#endif
        protected virtual bool ThrowOnInvalidPropertyName
        {
            get;
            private set;
        }

        /// <summary>
        /// Asserts, only in debug time, that the given property name is a property of this object.
        /// </summary>
        /// <param name="propertyName">The <seealso cref="string"/> contining the name of the property we want to verify.</param>
        /// <exception cref="InvalidPropertyNameException">The property name we are verifying does not correspond to an existent property in this object.</exception>
        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new InvalidPropertyNameException(msg);
                }
                else
                {
                    Debug.Fail(msg);
                }
            }
        }

        /// <summary>
        /// Releases all resources used by the <see cref="ViewModelBase" /> class.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ViewModelBase" /> class and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c>, this method was called from the Dispose() method on this object. Otherwise, it was open from the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The <seealso cref="string"/> containing the name of the property that changed.</param>
        /// <remarks>
        /// This method should be called by a property setter of an MVVM class. 
        /// <example>
        /// <para>
        /// In order for this method to work as expected, please provide the name of the changing property:
        /// <code language="cs">
        /// public string Name
        /// {
        ///     get { return _name; }
        ///     set
        ///     {
        ///         if (value != _name)
        ///         {
        ///             _name = value;
        ///             OnPropertyChanged("Name"); // We want everybody to know that the property Name changed.
        ///         }
        ///     }
        /// }
        /// </code>
        /// </para>
        /// </example>
        /// </remarks>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// The exception that is thrown when an invalid property name is being passed to the <see cref="ViewModelBase.VerifyPropertyName"/> method.
    /// </summary>
    /// <remarks>
    /// The exceptions is being thrown only in Debug environments.
    /// </remarks>
    [Serializable]
#if CODE_ANALYSIS
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "No need to put it in a diferent file.")]
#endif
    public class InvalidPropertyNameException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyNameException" /> class.
        /// </summary>
        public InvalidPropertyNameException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyNameException" /> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidPropertyNameException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyNameException" /> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner" /> parameter is not a null reference, the current exception is raised in a <see langword="catch"/> block that handles the inner exception.</param>
        public InvalidPropertyNameException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyNameException" /> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected InvalidPropertyNameException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
