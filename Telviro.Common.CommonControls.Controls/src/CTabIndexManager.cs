#region Using directives

using System;
using System.Windows.Forms;
using System.Collections;
using Telviro.Common.Base.CoreUtils;

#endregion

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Summary description for CTabIndexManager.
	/// </summary>
	internal class CTabIndexManager
	{
		/// <summary>
		/// Moves focus to the next focusable control in form-wide tab order, wrapping past the end;
		/// returns the control that got focus.
		/// </summary>
		public static Control SelectNextControl(Control i_oCurrentControl, bool i_bOmitReadOnlyControls)
		{
			CUfxAssert.IsNotNull(i_oCurrentControl);
			CUfxAssert.IsNotNull(i_oCurrentControl.Parent);
			CUfxAssert.IsNotNull(i_oCurrentControl.Parent.Controls);

			return SelectControl_Prv(i_oCurrentControl, i_bOmitReadOnlyControls, true);
		}

		public static Control SelectPrevControl(Control i_oCurrentControl, bool i_bOmitReadOnlyControls)
		{
			CUfxAssert.IsNotNull(i_oCurrentControl);
			CUfxAssert.IsNotNull(i_oCurrentControl.Parent);
			CUfxAssert.IsNotNull(i_oCurrentControl.Parent.Controls);

			return SelectControl_Prv(i_oCurrentControl, i_bOmitReadOnlyControls, false);
		}

		static Control SelectControl_Prv(Control i_oCurrentControl, bool i_bOmitReadOnlyControls, bool i_bForward)
		{
			CUfxAssert.IsNotNull(i_oCurrentControl);
			CUfxAssert.IsNotNull(i_oCurrentControl.Parent);
			CUfxAssert.IsNotNull(i_oCurrentControl.Parent.Controls);
			
			//--- get the parent form of branch ---//
			Control oCurrentControl = i_oCurrentControl;
			Form oForm = oCurrentControl as Form;
			// Walks up until a Form is found; the control must sit inside a Form, or Parent
			// becomes null and this throws.
			while(oForm == null)
			{
				oCurrentControl = oCurrentControl.Parent;
				oForm = oCurrentControl as Form;
				
			}

			//--- retrieve all controls from branch with its recursive tab index value (mm;mm;...;mm) (mm - ten decimal digits, i.e. "00;0000000005;0000000009") -------//
			CTabControlContainer oTabControlContainer = new CTabControlContainer();
			// Tab order is turned into a string key of ten-digit parts per level, e.g. form "00",
			// panel at TabIndex 3, child at 12 gives "00;0000000003;0000000012", so an ordinal
			// string compare gives depth-first tab order for any TabIndex.
			GetTabIndex(oForm, "00", oTabControlContainer);
			
			//--- sort container by recursive tab index ---//
			oTabControlContainer.Sort();

			//--- select next control ---//
			return oTabControlContainer.GetNextControl(i_oCurrentControl, i_bForward);
		}

		static void GetTabIndex(Control i_oControl, string i_sTabIndex, CTabControlContainer i_oTabControlContainer)
		{
			// Every control is added, including containers; Sort later drops those that are not
			// tab stops, not enabled or not visible.
			i_oTabControlContainer.AddControl(i_oControl, i_sTabIndex);

			//--- already added control is CTextField, so don't try find childs of this control ---//
			if(i_oControl is CTextField)
				return;

			//--- already added control is CDataGrid, so don't try find childs of this control ---//
			if(i_oControl is CDataGrid)
				return;

			for(int i=0; i<i_oControl.Controls.Count; i++)
			{
				Control oControl = i_oControl.Controls[i];

				//--- recursive call ---//
				GetTabIndex(oControl, i_sTabIndex + ";" + oControl.TabIndex.ToString().PadLeft(10, '0'), i_oTabControlContainer);
			}
		}

		//***************************************//
		//***************************************//
		//***************************************//
		//***************************************//

		internal class CTabControlContainer
		{
			//*******************************//

			internal class CTabControl
			{
				Control m_oControl;
				string m_sRecursiveTabIndex;
				//***************************//

				public CTabControl(Control i_oControl, string i_sRecursiveTabIndex)
				{
					m_oControl = i_oControl;
					m_sRecursiveTabIndex = i_sRecursiveTabIndex;
				}
				//***************************//

				public Control p_oControl
				{
					get{return m_oControl;}
					set{m_oControl = value;}
				}

				public string p_sRecursiveTabIndex
				{
					get{return m_sRecursiveTabIndex;}
					set{m_sRecursiveTabIndex = value;}
				}
			}
			//*****************************************//

			ArrayList m_alContainer = new ArrayList();

			public void AddControl(Control i_oControl, string i_sRecursiveTabIndex)
			{
				CTabControl oTabControl = new CTabControl(i_oControl, i_sRecursiveTabIndex);
				m_alContainer.Add(oTabControl);
			}

			/// <summary>
			/// Insertion sort: each item goes before the first one whose key is greater than or
			/// equal to it, so controls with equal keys end up in reverse order of insertion.
			/// </summary>
			public void Sort()
			{
				ArrayList alSortedContainer = new ArrayList();

				for(int i = 0; i<m_alContainer.Count; i++)
				{
					CTabControl oTabControl = (CTabControl) m_alContainer[i];

					//--- if control has not TabStop it will not be insert into container ---//
					if(oTabControl.p_oControl.TabStop == false)
						continue;

					//--- if control is not enabled it will not be insert into container ---//
					if(oTabControl.p_oControl.Enabled == false)
						continue;

					//--- if control is not visible it will not be insert into container ---//
					if(oTabControl.p_oControl.Visible == false)
						continue;

					//--- if container is empty then add sorted container ---//
					if(alSortedContainer.Count == 0)
					{
						alSortedContainer.Add(oTabControl);
						continue;
					}

					string sTabIndex = oTabControl.p_sRecursiveTabIndex;
					bool bAdd = false;

					for(int j=0; j<alSortedContainer.Count; j++)
					{
						CTabControl oSortedTabControl = (CTabControl) alSortedContainer[j];
						if(oSortedTabControl.p_sRecursiveTabIndex.CompareTo(sTabIndex) < 0)
							continue;

						alSortedContainer.Insert(j, oTabControl);
						bAdd = true;
						break;
					}

					if(bAdd)
						continue;
				
					//--- if new item has biggest index then add to sorted container ---//
					alSortedContainer.Add(oTabControl);
				}

				m_alContainer = alSortedContainer;
			}

			/// <summary>
			/// If the current control is not in the list (for example it is disabled), it is
			/// returned unchanged and focus is not moved.
			/// </summary>
			public Control GetNextControl(Control i_oControl, bool i_bForward)
			{
				CTabControl oTabControl = null;
				int nIndex = GetControlIndex(i_oControl);
				if(nIndex < 0)
					return i_oControl;

				bool bFocusSucceded = false;
				int nControlsCount=0;
				while(bFocusSucceded == false)
				{
					// Stops after one full pass with no control taking focus and returns the last
					// one tried, so this can never loop forever.
					if(nControlsCount > m_alContainer.Count)
					{
						if(oTabControl == null)
						{
							CUfxAssert.Impossible("oTabControl == null");
							return null;
						}

						return oTabControl.p_oControl;
					}

					oTabControl = GetNextControl(ref nIndex, i_bForward);
					bFocusSucceded = FocusNextControl(oTabControl.p_oControl);
					nControlsCount ++;
				}
				
				return oTabControl.p_oControl;
			}

			int GetControlIndex(Control i_oControl)
			{
				// The last match wins; a control is listed only once, so any match would do.
				int nIndex = -1;
				for(int i=0; i<m_alContainer.Count; i++)
				{
					CTabControl oTabControl = (CTabControl) m_alContainer[i];
					if(oTabControl.p_oControl == i_oControl)
						nIndex = i;
				}

				return nIndex;
			}

			/// <summary>
			/// Moves the index one step with wrap-around: forward from the last goes to 0, backward
			/// from 0 goes to the last.
			/// </summary>
			CTabControl GetNextControl(ref int io_nIndex, bool i_bForward)
			{
				if(i_bForward)
				{
					io_nIndex++;
					if(io_nIndex > m_alContainer.Count-1)
						io_nIndex = 0;
				}
				else
				{
					io_nIndex--;
					if(io_nIndex < 0)
						io_nIndex = m_alContainer.Count-1;
				}

				return (CTabControl)m_alContainer[io_nIndex];
			}


			static bool FocusNextControl(Control i_oControl)
			{
				CTextField txtField = i_oControl as CTextField;
				if(txtField != null)
				{
					txtField.Focus();
					return txtField.Focused;
				}

				CDataGrid dgDataGrid =i_oControl as CDataGrid;
				if(dgDataGrid != null)
				{
					// A CDataGrid counts as focused whether or not Focused actually turned true.
					dgDataGrid.Focus();
					return true;
				}
				

				i_oControl.Focus();
				return i_oControl.Focused;
			}
		}
	}
}
