/*
 * Keeps a control's attribute values in several numbered modes. Each mode has its own single-mode
 * store, held in a hashtable under the mode number. Construction creates modes 0 up to
 * def_nAttribContainterMaxCapacity minus one, and also keeps mode 0 in a field as the fallback
 * store. Reading through the two-key indexer looks in the requested mode first and falls back to
 * mode 0, while writing touches only the requested mode. Subclasses fill mode 0 from their control
 * in RetrieveControlDefaultAttribs and push one mode back onto the control in SetControlAttribs,
 * reached through the public wrappers.
 */
#region Using directives

using Telviro.Common.Base.CoreUtils;
using System.Collections;
#endregion

namespace Telviro.Common.CommonControls.Controls.AtrribConfigurableControl
{ 
    public abstract class CControlAttribContainer
    {
		#region Constants

		public static int def_nAttribContainterMaxCapacity = 4; // mode 0: default values; 1: initial values; 2: Clear values; 3 - User modifyed values
																// for CDataGrid
		public enum EControlAttribType 
		{
			//IDs of control attributes that can be container.
			eName = 0,
			eLabel = 1,
			eTableCode = 2,
			eFieldCode = 3,
			eDictionaryId = 4,
			eDictionaryObligatory = 5,
			eRequiredValue = 6,
			ePasswordChar = 7,
			eRegEx = 8,
			eFieldType = 9,
			eReadOnly = 10,
			eEnabled = 11,
			eLabelWidth = 12,
			eFieldWidth = 13,
			eNullText = 14,
			eAutoWidth = 15,
			eVisible = 16,
			eTextAlignment = 17,
			eLabelAlignment = 18,
			eFormat = 19,
			eDescription = 20,
			eTrueValue = 21,       
			eFalseValue = 22,      
			eThreeStateCheckbox = 23,
			eAllowNullValue,
			eLabelFromResources,
			eBindingDataSourceType,
			eDataSourceId,
			eReadOnlyFilter_RowState,
			// For CDataGrid
			eAllowDuplicates,
			eButtonLabel,				//CDataGridButtonColumn
			eButtonWidth,				//CDataGridButtonColumn,CDataGridTextBoxColumn
			eButtonTextField_ReadOnly,	//CDataGridButtonColumn
		}
		#endregion
		 
        Hashtable m_htAttribModeContainer;
        CControlAttribContainer_SingleMode m_oDefaultModeContainer;

        protected CControlAttribContainer()
        {
            Ctor_InitContainer();
        }

		/// <summary>
		/// A mode number outside 0 to capacity minus one has no table entry, so the inner lookup
		/// yields null, which the asserts here check in both the getter and the setter.
		/// </summary>
		public object this[int i_nAttribMode, EControlAttribType i_eAttribType]      
		{
			get
			{
				CControlAttribContainer_SingleMode oSingleModeContainer = GetInnerContainer(i_nAttribMode);
				CUfxAssert.IsNotNull(oSingleModeContainer);
                // Example: if mode 3 never had eLabel written, this[3, eLabel] returns whatever
                // mode 0 holds for eLabel, so a mode only needs to store the attributes it
                // overrides.
                if (oSingleModeContainer.Contains(i_eAttribType))
                {
                    return oSingleModeContainer[i_eAttribType];
                }
                else
                {
					return m_oDefaultModeContainer[i_eAttribType];	//This is to do faster binding
                }
			}
			set
			{
				CControlAttribContainer_SingleMode oSingleModeContainer = GetInnerContainer(i_nAttribMode);
				CUfxAssert.IsNotNull(oSingleModeContainer);
				oSingleModeContainer[i_eAttribType] = value;
			}
		}

		public void RetrieveDefaultAttribs()
		{
			RetrieveControlDefaultAttribs();
		}
		public void SetAttribs(int i_nAttribMode)
		{
			SetControlAttribs(i_nAttribMode);
		}
		protected string GetInnerControlKey(string i_sControl)
		{
			return i_sControl;
		}

        protected abstract void RetrieveControlDefaultAttribs();
        protected abstract void SetControlAttribs(int i_nAttribMode);
       
#region Implementation

        void Ctor_InitContainer()
        {
            m_htAttribModeContainer = new Hashtable(def_nAttribContainterMaxCapacity);

            // Mode 0 is created apart from the others so that the same object is both the table
            // entry for key 0 and the fallback used by the getter.
            m_oDefaultModeContainer = new CControlAttribContainer_SingleMode(0/*mode*/);
            m_htAttribModeContainer.Add(GetKey(0/*mode*/), m_oDefaultModeContainer);

            // The capacity is read anew at each construction; with 4, this loop adds modes 1, 2
            // and 3.
            for (int i = 1; i < def_nAttribContainterMaxCapacity; i++)
            {
                m_htAttribModeContainer.Add(GetKey(i), new CControlAttribContainer_SingleMode(i/*mode*/));
            }
        }

        /// <summary>
        /// A boxed int key is matched by value in a Hashtable, so separate calls with the same mode
        /// number find the same entry.
        /// </summary>
        static object GetKey(int i_nAttribMode)
        {
            return i_nAttribMode;
        }
        
        CControlAttribContainer_SingleMode GetInnerContainer(int i_nAttribMode)
        {
            // Hashtable returns null for a missing key, and casting null succeeds, so an unknown
            // mode comes back as null instead of throwing here.
            return (CControlAttribContainer_SingleMode) m_htAttribModeContainer[GetKey(i_nAttribMode)];
        }
 #endregion Implementation
    }
}
