namespace Com.DorvoVan.Infrastructure.Services
{
    /// <summary>
    /// The caller's localized strings, registered with <see cref="ServiceLocator.AddService{TServiceContract}"/>.
    /// </summary>
    public interface ILiteralStringLocator
    {
        /// <summary>
        /// Gets the localized string of the given name.
        /// </summary>
        /// <param name="name">The name of the string.</param>
        /// <returns>The localized string.</returns>
        string GetStringNames(string name);
    }
}
