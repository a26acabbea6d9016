using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines a component.
    /// </summary>
    public abstract class Component
    {
        #region Protected Constructors

        /// <summary>
        /// Initializes a component instance.
        /// </summary>
        /// <param name="id">Component id</param>
        /// <param name="name">Component name</param>
        protected Component(Guid id, string name)
        {
            // Set id
            Id = id;
            // Set Name
            Name = name;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the component id.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets/sets the logger factory.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; set; }
        
        /// <summary>
        /// Gets the component name.
        /// </summary>
        public string Name { get; }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Created in Initialize from the factory returned by GetLoggerFactory; it stays null until
        /// Initialize has run.
        /// </summary>
        protected ILogger Logger { get; private set; }

        /// <summary>
        /// Gets the component settings.
        /// </summary>
        public Settings Settings { get; private set; }

        #endregion Protected Properties

        #region Protected Methods

        /// <summary>
        /// Initialize a component.
        /// </summary>
        protected virtual void Initialize()
        {
            // The factory is overwritten here, so a factory assigned through the public setter
            // before Initialize is replaced. It must be set before the logger is created on the
            // next line.
            LoggerFactory = GetLoggerFactory();
            // The logger is created before LoadSettings so that settings loading can log through
            // Logger.
            Logger = LoggerFactory.CreateLogger(GetType());
            // Load settings
            Settings = LoadSettings();
        }
        
        /// <summary>
        /// Must not return null, because Initialize calls CreateLogger on the result straight away.
        /// </summary>
        protected abstract ILoggerFactory GetLoggerFactory();

        /// <summary>
        /// Load a component's settings.
        /// </summary>
        /// <returns>Component settings</returns>
        /// <exception cref="SettingsException">Component not configured, or configuration error is present</exception>
        protected abstract Settings LoadSettings();

        /// <summary>
        /// Terminate a component.
        /// </summary>
        protected virtual void Terminate()
        {
        }

        #endregion
    }
}
