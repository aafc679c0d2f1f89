using System.Windows.Forms;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Element wykorzystywany w słowniku m_htElements. Zawiera
	/// ImageList i metodę jego rysowania - co pozwala na wykorzystanie
	/// jednej kolumny do rysowania wielu ImageList (w przypadku np.
	/// tworzenia przezroczystych obrazków - jest to sposób przejścia
	/// na zawsze występujący problem w WinForms).
	/// </summary>
	internal class CDataGridImageListContainerElement
	{
		/// <summary>
		/// The list and its drawing option are fixed at construction, so one column can draw
		/// several image lists, each with its own option.
		/// </summary>
		private readonly ImageList	m_oImageList;
        /// <summary>
        /// Defaults to no resizing, though the constructor always overwrites it.
        /// </summary>
        private readonly CControlsExEnum.EDataGridImageColumnDrawOption m_eDrawOption = CControlsExEnum.EDataGridImageColumnDrawOption.eNoResize;

        public CDataGridImageListContainerElement(ImageList i_oList,CControlsExEnum.EDataGridImageColumnDrawOption i_eDrawOption)
		{
			m_oImageList	= i_oList;
            m_eDrawOption = i_eDrawOption;
		}

		public ImageList p_oList
		{
			get{ return m_oImageList; }
		}

        public  CControlsExEnum.EDataGridImageColumnDrawOption p_eDrawOption
		{
            get { return m_eDrawOption; }
		}

	}
}
