/*
 * Keeps a data grid's enabled and read-only attributes, plus one attribute container per column
 * keyed by column name. Defaults are read from the grid, and when its first table style is a
 * CDataGridTableStyleEx, the column map is replaced by the one that style builds.
 * SetControlAttribs writes the chosen mode back to the grid and passes the column map to that same
 * style. The indexer reaches one column's attributes by name.
 */
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

namespace Telviro.Common.CommonControls.Controls {

	/// <summary>
	/// Attribute container of a data grid and its columns.
	/// </summary>
	internal class CDataGridAttribContainer : CControlAttribContainer {

		#region private members

		readonly CDataGridCore m_ctrControl;
		/// <summary>
		/// Maps column name to that column's CControlAttribContainer.
		/// </summary>
		private System.Collections.Hashtable m_htInnerControlAttribContainer = new System.Collections.Hashtable(10);
	
		#endregion

		public CDataGridAttribContainer(CDataGridCore i_ctrControl) {
			Telviro.Common.Base.CoreUtils.CUfxAssert.IsNotNull(i_ctrControl);

			m_ctrControl = i_ctrControl;
		}

		#region public properties

		/// <summary>
		/// property to set the control attribute
		/// </summary>
		public object this[string i_sInnerControl, int i_nAttribMode, EControlAttribType i_eAttribType] {	
			get { 
				// An unknown column yields null instead of throwing.
				if (!m_htInnerControlAttribContainer.Contains(i_sInnerControl)) {
					return null;
				}

				return this.InnerControlAttribContainer(i_sInnerControl)[i_nAttribMode, i_eAttribType];
			}
			set { 
				// Setting an attribute of an unregistered column is silently ignored.
				if (!m_htInnerControlAttribContainer.Contains(i_sInnerControl)) {
					return;
				}

				this.InnerControlAttribContainer(i_sInnerControl)[i_nAttribMode, i_eAttribType] = value;
			}
		}

		#endregion

		internal void AddDefaultColumnAttribs(string i_sColumn, CControlAttribContainer i_oAttribContainer) {
			Telviro.Common.Base.CoreUtils.CUfxAssert.StringNotEmpty(i_sColumn);
			Telviro.Common.Base.CoreUtils.CUfxAssert.IsNotNull(i_oAttribContainer);

			// Hashtable.Add throws if the column name is already registered.
			m_htInnerControlAttribContainer.Add(i_sColumn, i_oAttribContainer);
		}

		internal void RemoveColumnAttribs(string i_sColumn) {
			Telviro.Common.Base.CoreUtils.CUfxAssert.StringNotEmpty(i_sColumn);

			// Removing a name that is not present leaves the map unchanged.
			m_htInnerControlAttribContainer.Remove(i_sColumn);
		}

		#region CControlAttribContainer Member

		/// <summary>
		/// set the default values
		/// </summary>
		protected override void RetrieveControlDefaultAttribs() {
			this[0, EControlAttribType.eEnabled] = m_ctrControl.Enabled;
			this[0, EControlAttribType.eReadOnly] = m_ctrControl.ReadOnly;
			
			// find out the default columns values
			if ((m_ctrControl.TableStyles != null) && (m_ctrControl.TableStyles.Count > 0)) {
				CDataGridTableStyleEx oDataGridTableStyleEx = m_ctrControl.TableStyles[0] as CDataGridTableStyleEx;
				if (oDataGridTableStyleEx != null) {
					// Replaces the whole map, so columns added earlier through
					// AddDefaultColumnAttribs are dropped.
					m_htInnerControlAttribContainer = oDataGridTableStyleEx.RetrieveDefaultColumnAttribContainer();
				}
			}
		}
	


		/// <summary>
		/// set the attribs of the control
		/// </summary>
		/// <param name="i_nMode">configuration Mode</param>
		protected override void SetControlAttribs(int i_nMode) {
			// The unboxing cast needs a bool stored for this mode.
			m_ctrControl.Enabled = (bool)this[i_nMode, EControlAttribType.eEnabled];
			m_ctrControl.ReadOnly = (bool)this[i_nMode, EControlAttribType.eReadOnly];
			
			// set the column values
			if ((m_ctrControl.TableStyles != null) && (m_ctrControl.TableStyles.Count > 0)) {
				CDataGridTableStyleEx oDataGridTableStyleEx = m_ctrControl.TableStyles[0] as CDataGridTableStyleEx;
				if (oDataGridTableStyleEx != null) {
					// Only the first table style receives the column attributes.
					oDataGridTableStyleEx.SetColumnAttribs(i_nMode, m_htInnerControlAttribContainer);
				}
			}
		}

		#endregion

		private CControlAttribContainer InnerControlAttribContainer(string i_sInnerControl) {
			// The indexer checks Contains first, so this lookup finds an entry there.
			return (CControlAttribContainer)m_htInnerControlAttribContainer[i_sInnerControl];
		}
	}
}
