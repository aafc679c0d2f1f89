namespace Telviro.Common.AppFramework.Applications
{
    /// <summary>
    /// Configuration of the application core.
    /// </summary>
    public class CApplicationCoreConfig
    {
        /// <summary>
        /// Default configuration handed to the application core.
        /// </summary>
        public class CConfigDefault
        {
        }
    }
}
