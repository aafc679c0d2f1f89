using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Telviro.Common.CommonControls;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Grid column style that draws an image of its ImageList: the cell value is the image index.
	/// A cell that is empty or holds no valid index paints only its background. The column is
	/// never edited.
	/// </summary>
	public class CDataGridImageColumn :
		CDataGridTextFieldColumn, IDataGridColumnStyleCommon, IDataGridAutoResizableColumnStyle
	{
		#region Fields

		private ImageList m_oImageList=null;
		private CControlsExEnum.EDataGridImageColumnDrawOption m_eImageDrawOption=CControlsExEnum.EDataGridImageColumnDrawOption.eNoResize;

		#endregion

		public ImageList p_oImageList
		{
			get
			{
				return(m_oImageList);
			}
			set
			{
				m_oImageList=value;
			}
		}

		/// <summary>
		/// eNoResize draws the image at its own size, centred in the cell; eStretch fills the cell.
		/// </summary>
		public CControlsExEnum.EDataGridImageColumnDrawOption p_eImageDrawOption
		{
			get
			{
				return(m_eImageDrawOption);
			}
			set
			{
				m_eImageDrawOption=value;
			}
		}

		#region Overrides
		protected override void Edit(CurrencyManager i_cmSource, int i_nRowNum, Rectangle i_oBounds, bool i_bReadOnly, string i_sInstantText, bool i_bCellIsVisible)
		{
			// Images are not edited.
		}

		protected override void Paint(Graphics i_oGraphics,
			Rectangle i_oBounds,
			CurrencyManager i_cmSource,
			int i_nRowNum, 
			Brush i_oBackBrush,
			Brush i_oForeBrush,
			bool i_bAlignToRight)
		{
			i_oGraphics.FillRectangle(i_oBackBrush, i_oBounds);

			Image oImage=GetImage(((DataRowView)i_cmSource.List[i_nRowNum])[this.MappingName]);
			if (oImage==null)
				return;

			if (m_eImageDrawOption==CControlsExEnum.EDataGridImageColumnDrawOption.eStretch)
			{
				i_oGraphics.DrawImage(oImage, i_oBounds);
			}
			else
			{
				i_oGraphics.DrawImageUnscaled(oImage,
					i_oBounds.X+(i_oBounds.Width-oImage.Width)/2,
					i_oBounds.Y+(i_oBounds.Height-oImage.Height)/2);
			}
		}
		#endregion

		#region Implementation
		private Image GetImage(object i_oValue)
		{
			if (m_oImageList==null || i_oValue==null || i_oValue==DBNull.Value)
				return(null);

			int nIndex;
			try
			{
				nIndex=Convert.ToInt32(i_oValue);
			}
			catch (FormatException)
			{
				return(null);
			}
			catch (InvalidCastException)
			{
				return(null);
			}
			catch (OverflowException)
			{
				return(null);
			}

			if (nIndex<0 || nIndex>=m_oImageList.Images.Count)
				return(null);
			return(m_oImageList.Images[nIndex]);
		}
		#endregion
	}
}
