/*
 * Stores at most one value per attribute type for a single mode, in a hashtable keyed by the enum
 * value. Reading a type that is missing returns null. The first write for a type creates a
 * CControlAttrib entry, and later writes overwrite that entry's value in place.
 */
using System;
using System.Collections;

namespace Telviro.Common.CommonControls.Controls.AtrribConfigurableControl
{
    internal class CControlAttribContainer_SingleMode
    {
        #region private vars
        #endregion privatevars

        #region member variables
        private readonly Hashtable m_htAttribContainer;
        #endregion member variables

        public CControlAttribContainer_SingleMode(int i_nMode)
        {
            // The table is sized to the number of enum members, which is the largest number of
            // keys it can hold, since each type maps to exactly one key.
            int lSize = Enum.GetValues(typeof(CControlAttribContainer.EControlAttribType)).Length;
            this.m_htAttribContainer = new Hashtable(lSize);
        }

        public bool Contains(CControlAttribContainer.EControlAttribType i_eAttribType)
        {
            // Checks whether the entry exists, not what value it holds. A type that was set to
            // null still counts as present, even though the indexer returns null for it just as it
            // does for a missing type.
            if (GetAttrib(i_eAttribType) == null)
                return false;

            return true;
        }

        public object this[CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            get
            {
                CControlAttrib lAttrib = GetAttrib(i_eAttribType);
                if (lAttrib != null)
                {
                    return lAttrib.p_oValue;
                }

                return null;
            }

            set
            {
                CControlAttrib lAttrib = GetAttrib(i_eAttribType);
                if (lAttrib == null)
                {
                    lAttrib = new CControlAttrib(i_eAttribType, value);
                    object lAttribKey = GetAttribKey(i_eAttribType);

                    // Add cannot meet a duplicate key here because the lookup above found no
                    // entry; Hashtable.Add would throw on one.
                    this.m_htAttribContainer.Add(lAttribKey, lAttrib);
                }
                else
                {
                    lAttrib.p_oValue = value;
                }
            } // set
        } // this[]

        private CControlAttrib GetAttrib(CControlAttribContainer.EControlAttribType i_eAttribType)
        {
            object lAttribKey = GetAttribKey(i_eAttribType);
            if (m_htAttribContainer.Contains(lAttribKey))
            {
                return (CControlAttrib)m_htAttribContainer[lAttribKey];
            }

            return null;
        }

        /// <summary>
        /// Lookups and inserts both build their key through this helper, so they always agree; the
        /// boxed enum compares by value in the hashtable.
        /// </summary>
        private static object GetAttribKey(CControlAttribContainer.EControlAttribType i_eAttribType)
        {
            return i_eAttribType;
        }

    } // end of class CControlAttribContainer_SingleMode
}
