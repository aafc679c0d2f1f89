/*
 * Menu item carrying a CDynamicMenuItemParamBase. The parameterised constructor and the setter
 * assert that it is non-null, while the parameterless constructor leaves it null until p_oParams
 * is set.
 */
using System.Windows.Forms;

using Telviro.Common.CommonControls.Config;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Summary description for CMenuItemEx.
	/// </summary>
	public class CMenuItemEx : MenuItem
	{
		private CDynamicMenuItemParamBase m_oParams = null;
		
		public CMenuItemEx ()
		{
		}
		
		public CMenuItemEx(CDynamicMenuItemParamBase i_oParams) : base()
		{
			CUfxAssert.IsNotNull(i_oParams);
			m_oParams = i_oParams;
		}
		
		public CDynamicMenuItemParamBase p_oParams
		{
			get { return m_oParams; }
			set 
			{
				CUfxAssert.IsNotNull(value);
				m_oParams = value; 
			}		
		}
	}
}
