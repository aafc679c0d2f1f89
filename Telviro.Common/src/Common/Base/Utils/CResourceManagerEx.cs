/*
 * Looks up a string in this instance's own ResourceManager first. When that fails and cascading is
 * on, it asks each other instance in the shared static cascade list, in the order they last
 * switched cascading on. The p_bCascadeResource setter keeps that list in step with the flag. When
 * no set has the id, the reaction chosen by ENoMessageAction runs and the id itself is returned as
 * the text.
 */
namespace Telviro.Common.Base.Utils
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Resources;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Interfaces.Common.Base.Utils;

    /// <summary>
    /// Resource strings of one resource set of one assembly. A missing id is handled as
    /// ENoMessageAction says; with p_bCascadeResource the other cascading resource sets are asked
    /// before that.
    /// </summary>
    public class CResourceManagerEx : IResourceManagerEx
    {
        #region Pola

        /// <summary>
        /// This list is shared by all instances and guarded by locking the list itself; an instance
        /// with cascading on stays referenced here until its flag is set to false.
        /// </summary>
        private static readonly List<CResourceManagerEx> sm_lstCascade = new List<CResourceManagerEx>();

        private readonly ResourceManager m_oResourceManager;

        private readonly ENoMessageAction m_eNoMessageAction;

        private bool m_bCascadeResource;

        #endregion Pola

        #region Konstruktor

        public CResourceManagerEx(string i_sBaseName, Assembly i_oAssembly, ENoMessageAction i_eNoMessageAction)
        {
            m_oResourceManager = new ResourceManager(i_sBaseName, i_oAssembly);
            m_eNoMessageAction = i_eNoMessageAction;
        }

        #endregion Konstruktor

        #region Właściwości

        /// <summary>
        /// True: a missing id is also looked up in the other resource sets that cascade.
        /// </summary>
        public bool p_bCascadeResource
        {
            get { return m_bCascadeResource; }
            set
            {
                m_bCascadeResource = value;
                lock (sm_lstCascade)
                {
                    // Removing first keeps each instance in the list at most once. Setting true
                    // again moves the instance to the end, and so later in the lookup order.
                    sm_lstCascade.Remove(this);
                    if (value)
                    {
                        sm_lstCascade.Add(this);
                    }
                }
            }
        }

        #endregion Właściwości

        #region Metody

        public string GetResourceString(string i_sResourceId)
        {
            string sText = GetOwnString(i_sResourceId);
            if (sText == null && m_bCascadeResource)
            {
                CResourceManagerEx[] arrCascade;
                lock (sm_lstCascade)
                {
                    // A snapshot is taken under the lock, so the lookups below run without holding
                    // it while other instances may toggle their flag.
                    arrCascade = sm_lstCascade.ToArray();
                }
                for (int i = 0; i < arrCascade.Length && sText == null; i++)
                {
                    // This instance was already asked above, and asking it again would only repeat
                    // the same miss.
                    if (arrCascade[i] != this)
                    {
                        sText = arrCascade[i].GetOwnString(i_sResourceId);
                    }
                }
            }
            if (sText != null)
            {
                return sText;
            }

            // eAssertInDialogue reports through CUfxAssert only, and Msg_T_D_A also writes a trace
            // line first; any other value reports nothing. In every case the id is returned, so a
            // missing "lblName" shows as the text lblName.
            switch (m_eNoMessageAction)
            {
                case ENoMessageAction.eAssertInDialogue:
                    CUfxAssert.Impossible("Missing resource '{0}' in '{1}'", i_sResourceId, m_oResourceManager.BaseName);
                    break;
                case ENoMessageAction.Msg_T_D_A:
                    Trace.WriteLine("Missing resource '" + i_sResourceId + "' in '" + m_oResourceManager.BaseName + "'");
                    CUfxAssert.Impossible("Missing resource '{0}' in '{1}'", i_sResourceId, m_oResourceManager.BaseName);
                    break;
            }
            return i_sResourceId;
        }

        #endregion Metody

        #region Metody pomocnicze

        private string GetOwnString(string i_sResourceId)
        {
            // A null id is treated as missing, not passed on to GetString.
            if (i_sResourceId == null)
            {
                return null;
            }
            try
            {
                return m_oResourceManager.GetString(i_sResourceId);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        #endregion Metody pomocnicze
    }
}
