namespace Telviro.Common.CommonControls.Base
{
    using System.Xml;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Control configured from an XML layout. Order: PreConfiguration (when
    /// IsPreConfigurationNeeded), Configure, ResourceConfiguration (when
    /// IsResourceConfigurationNeeded); GetConfiguartion dumps the current layout.
    /// </summary>
    public interface IConfigurableControl
    {
        void PreConfiguration(object i_oParams);

        bool IsPreConfigurationNeeded();

        void Configure(CXMLConfigEx i_oConfig);

        void ResourceConfiguration(CResourceManagerEx i_oResourceManager);

        bool IsResourceConfigurationNeeded();

        XmlDocument GetConfiguartion();
    }
}
