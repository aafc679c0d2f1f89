namespace Telviro.Common.AppFramework.Applications
{
    using System;
    using System.Resources;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Application log: texts are looked up by id in a resource set, formatted with the values
    /// given and written to the application log core under the category "part1/part2".
    /// </summary>
    public class CApplicationLog
    {
        #region Pola

        private readonly ResourceManager m_oResourceManager;

        private readonly CDevelopTrace m_oAppLogCore;

        private readonly string m_sCategory;

        #endregion Pola

        #region Konstruktor

        public CApplicationLog(ResourceManager i_oResourceManager, CDevelopTrace i_oAppLogCore, string i_sPart1, string i_sPart2)
        {
            m_oResourceManager = i_oResourceManager;
            m_oAppLogCore = i_oAppLogCore;
            m_sCategory = i_sPart1 + "/" + i_sPart2;
        }

        #endregion Konstruktor

        #region Metody

        public void LogError(string i_sResourceId, params object[] i_oarrParams)
        {
            string sFormat = m_oResourceManager.GetString(i_sResourceId) ?? i_sResourceId;
            m_oAppLogCore.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR [" + m_sCategory + "] "
                + string.Format(sFormat, i_oarrParams));
        }

        #endregion Metody
    }
}
