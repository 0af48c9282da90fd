namespace Com.DorvoVan.Infrastructure.Services
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service Locator class
    /// </summary>
    public sealed class ServiceLocator
    {
        /// <summary>
        /// One implementation per contract type; the map and its lock are static, so every caller
        /// shares the same registry.
        /// </summary>
        private static readonly Dictionary<Type, object> ServiceMap = new Dictionary<Type, object>();
        private static readonly object ServiceMapLock = new object();

        private ServiceLocator()
        {
        }

        /// <summary>
        /// Finalizer, disposes the registered services
        /// </summary>
        ~ServiceLocator()
        {
            // No instance can be made through the private constructor, so this loop runs only if
            // an instance is created in some other way.
            foreach (KeyValuePair<Type, object> kvp in ServiceMap)
            {
                if (kvp.Value is IDisposable)
                {
                    ((IDisposable)kvp.Value).Dispose();
                }
            }
        }

        /// <summary>
        /// Adds the service.
        /// </summary>
        /// <typeparam name="TServiceContract">The type of the service contract.</typeparam>
        /// <param name="implementation">The implementation.</param>
        public static void AddService<TServiceContract>(TServiceContract implementation)
            where TServiceContract : class
        {
            lock (ServiceMapLock)
            {
                // Registering a contract again replaces the earlier implementation without error,
                // and a null implementation may be stored.
                ServiceMap[typeof(TServiceContract)] = implementation;
            }
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <typeparam name="TServiceContract">The type of the service contract.</typeparam>
        /// <returns>Interface Object.</returns>
        public static TServiceContract GetService<TServiceContract>()
            where TServiceContract : class
        {
            object provider;
            lock (ServiceMapLock)
            {
                ServiceMap.TryGetValue(typeof(TServiceContract), out provider);
            }

            // Returns null when nothing is registered for the contract, so callers have to check
            // the result.
            return provider as TServiceContract;
        }
    }
}
