/*
 * Grid column style that paints a push button in the left part of each cell, with the cell's text
 * to its right, and reports presses through a click delegate. On the first Paint, Init_Prv takes
 * the owning DataGrid and hooks its mouse events. MouseDown hit-tests the click, records the
 * pressed row and builds the event args; Paint then draws that row's button pushed, and MouseUp
 * cancels the edit, releases the button and calls the delegate with those args.
 * BeginEdit_DialogKey is the keyboard path and calls the delegate at once. Centring of the button
 * label is measured once and cached until the label or the button width changes.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Styl kolumny grida, wyposa?ony w przycisk i pole tekstowe.
	/// </summary>
	public class CDataGridButtonTextFieldColumn :
		CDataGridTextFieldColumn, IDataGridColumnStyleCommon, IDataGridAutoResizableColumnStyle
	{
		#region Fields

		private const int def_nCellMarginX=1;
		private const int def_nCellMarginY=1;
		private const int def_nDefaultButtonWidth=40;
		
		public static ButtonState sm_ePushedButtonState=ButtonState.Pushed;
		public static ButtonState sm_eNormaltButtonState=ButtonState.Normal;

		/// <summary>
		/// Filled once by the static constructor; GetErrorIconOffset reserves this many pixels when
		/// the row has an error for this column.
		/// </summary>
		private static readonly int def_nErrorProviderIconWidth;

		/// <summary>
		/// Set by the first Init_Prv call, so the grid mouse handlers are attached only once per
		/// column instance.
		/// </summary>
		private bool m_bInitPrv=false;

		/// <summary>
		/// Stays null until the first Paint runs Init_Prv; the mouse handlers and label measuring
		/// depend on it being set.
		/// </summary>
		private System.Windows.Forms.DataGrid m_dgrDataGrid=null;
		
		private DDataGridButtonTextFieldClicked m_delDataGridButtonTextFieldClickHandler=null;
		/// <summary>
		/// Built by ButtonClicked on mouse down and consumed and cleared on mouse up, so it carries
		/// the pressed cell across the two events.
		/// </summary>
		private CDataGridButtonTextFieldClickEventArgs m_oArgs=null;

		/// <summary>
		/// Szeroko?? przycisku.
		/// </summary>
		private int m_nButtonWidth=def_nDefaultButtonWidth;
		
		/// <summary>
		/// Minieity numer wiersza, w kt?rym klikni?to przycisk.
		/// </summary>
		private int m_nClickedRow=-1;

		/// <summary>
		/// Przesuni?cie w pionie etykiety przycisku.
		/// </summary>
		private int m_nTextOffset_Height=-1;
		/// <summary>
		/// Horizontal label offset inside the button; stays -1 until EvalButtonLabelOffset computes
		/// it.
		/// </summary>
		private int m_nTextOffset_Width=-1;
		private string m_sButtonLabel=null;
		/// <summary>
		/// Cache flag for both label offsets; the label and button-width setters clear it so the
		/// next Paint measures again.
		/// </summary>
		private bool m_bButtonLabelOffsetEvaluated=false;

		/// <summary>
		/// TRUE, je?li pole ma by? toylko do przegl?dania.
		/// FALSE, je?li pole ma umo?liwia? edycj?.
		/// </summary>
		private bool m_bTextFieldReadOnly=true;
		#endregion

		/// <summary>
		/// Reads the standard error icon width once per process from a throwaway ErrorProvider, so
		/// painting never has to create one.
		/// </summary>
		static CDataGridButtonTextFieldColumn()
		{
			ErrorProvider oErrorProvider=new ErrorProvider();
			def_nErrorProviderIconWidth=oErrorProvider.Icon.Width;
		}

		public DDataGridButtonTextFieldClicked p_delDataGridButtonTextFieldClickHandler
		{
			get
			{
				return(m_delDataGridButtonTextFieldClickHandler);
			}
			set
			{
				m_delDataGridButtonTextFieldClickHandler=value;
			}
		}


		#region Implementation of IDataGridColumnStyleCommon
		string IDataGridColumnStyleCommon.p_sButtonLabel
		{
			get
			{
				return(m_sButtonLabel);
			}
			set
			{
				// Only a real change clears the offset cache, so setting the same label again
				// costs no remeasure.
				if (m_sButtonLabel!=value)
				{
					m_bButtonLabelOffsetEvaluated=false;
					m_sButtonLabel=value;
				}
			}
		}

		int IDataGridColumnStyleCommon.p_nButtonWidth
		{
			get
			{
				return(m_nButtonWidth);
			}
			set
			{
				if (m_nButtonWidth != value)
				{
					m_bButtonLabelOffsetEvaluated=false;
					m_nButtonWidth=value;
				}
			}
		}

		bool IDataGridColumnStyleCommon.p_bTextFieldReadOnly
		{
			get
			{
				return(m_bTextFieldReadOnly);
			}
			set
			{
				m_bTextFieldReadOnly=value;
			}
		}

		/// <summary>
		/// Callers going through this override see the row as read-only when the base says so or
		/// when the text part is read-only, which is true by default; the button paths call the
		/// base check directly, so a read-only text field still lets the button be pressed.
		/// </summary>
		internal override bool IsCurrentRowReadOnly(object i_rvRow)
		{
			// Check base
			if (base.IsCurrentRowReadOnly(i_rvRow))
				return(true);

			// Check local
			return(m_bTextFieldReadOnly);
		}

		void IDataGridColumnStyleCommon.OnDataGridLostFocus()
		{
		}
		#endregion


		#region Implementation of IDataGridColumnStyleCommonEx
		/// <summary>
		/// Returns false without calling the delegate when there is no current row, the base marks
		/// the row read-only, or no CurrencyManager exists. It returns true even before the first
		/// Paint, when the grid is still null and the delegate is not called.
		/// </summary>
		public bool BeginEdit_DialogKey(Keys i_eKey)
		{
			System.Data.DataRowView oCurrentRow=GetCurrentRow();
			if (oCurrentRow==null)
				return(false);

			if (base.IsCurrentRowReadOnly(oCurrentRow))
				return(false);

			CurrencyManager cmSource=GetCurrencyManager();
			if (cmSource==null)
				return(false);

			if (m_dgrDataGrid!=null)
			{
				int nCurrentRow=m_dgrDataGrid.CurrentCell.RowNumber;
				int nCurrentColumn=m_dgrDataGrid.CurrentCell.ColumnNumber;
				m_oArgs=new CDataGridButtonTextFieldClickEventArgs(nCurrentRow,
					nCurrentColumn,
					this.MappingName);
				if (m_delDataGridButtonTextFieldClickHandler!=null)
					m_delDataGridButtonTextFieldClickHandler(this, m_oArgs);
			}
			return(true);
		}
		#endregion



		#region Overrides
		/// <summary>
		/// Editing area to the right of the button and of any error icon. Example: bounds X=10,
		/// width 200, button 40 and a 16-pixel icon give X=66, width 144; without an error only the
		/// 40 pixels are removed.
		/// </summary>
		protected override Rectangle GetTextFieldBounds(CurrencyManager i_cmSource,
			int i_nRowNum,
			Rectangle i_oBounds)
		{
			DataRowView oCurrentRow=(DataRowView)(i_cmSource.List[i_nRowNum]);
			int nErrorIconOffset=GetErrorIconOffset(oCurrentRow.Row);

			int nTFWidth=i_oBounds.Width-m_nButtonWidth-nErrorIconOffset;
			int nTFHeight=i_oBounds.Height;

			int nTFX=i_oBounds.X+m_nButtonWidth+nErrorIconOffset;
			int nTFY=i_oBounds.Y;

			return(new Rectangle(nTFX, nTFY, nTFWidth, nTFHeight));
		}


		protected override void Paint(Graphics i_oGraphics,
			Rectangle i_oBounds,
			CurrencyManager i_cmSource,
			int i_nRowNum, 
			Brush i_oBackBrush,
			Brush i_oForeBrush,
			bool i_bAlignToRight)
		{
			Init_Prv();

			// Get current row
			DataRowView oCurrentRow=(DataRowView)(i_cmSource.List[i_nRowNum]);
			// The hard cast assumes the owning grid is a CDataGridCore; it is told which DataRow
			// is being repainted before any drawing.
			CDataGridCore oDataGrid=(CDataGridCore)this.DataGridTableStyle.DataGrid;
			oDataGrid.p_drCurrentRepaintedRow=oCurrentRow.Row;

			// Get string from table
			object oValue=oCurrentRow[this.MappingName];
			// A DBNull value turns into an empty string here, so empty cells paint blank text.
			string sValue=oValue.ToString();

			// Calculate 
			Rectangle oTextRect=new Rectangle(i_oBounds.X+m_nButtonWidth,
				i_oBounds.Y,
				i_oBounds.Width-m_nButtonWidth,
				i_oBounds.Height);
			PaintText(i_oGraphics, oTextRect, sValue, i_oBackBrush, i_oForeBrush, i_bAlignToRight);

			// Paint button
			Rectangle oButtonBounds=new Rectangle(i_oBounds.X, i_oBounds.Y, m_nButtonWidth, i_oBounds.Height);
			// Only the row recorded on mouse down is drawn pushed; m_nClickedRow is -1 at other
			// times, so every row draws normally.
			if (i_nRowNum==m_nClickedRow)
				ControlPaint.DrawButton(i_oGraphics, oButtonBounds, sm_ePushedButtonState);
			else// i_nRowNum!=m_nClickedRow
				ControlPaint.DrawButton(i_oGraphics, oButtonBounds, sm_eNormaltButtonState);

			// Calculate button label offset and draw it
			EvalButtonLabelOffset(i_oGraphics, oButtonBounds);
			oButtonBounds.Offset(m_nTextOffset_Width, m_nTextOffset_Height);
			i_oGraphics.DrawString(m_sButtonLabel, m_dgrDataGrid.Font, i_oForeBrush, oButtonBounds);
		}


		/// <summary>
		/// Must run before any use of m_dgrDataGrid; it needs DataGridTableStyle to be assigned, so
		/// it cannot run before the column is added to a table style.
		/// </summary>
		protected void Init_Prv()
		{
			if (m_bInitPrv)
				return;

			m_bInitPrv=true;

			// Get DataGrid
			CUfxAssert.IsNotNull(DataGridTableStyle);
			m_dgrDataGrid=DataGridTableStyle.DataGrid;

			// Hook events
			m_dgrDataGrid.MouseDown+=new MouseEventHandler(OnDgrDataGrid_MouseDown);
			m_dgrDataGrid.MouseUp+=new MouseEventHandler(OnDgrDataGrid_MouseUp);
		}


		protected virtual void EvalButtonLabelOffset(Graphics i_oGraphics,
			Rectangle i_oButtonBounds)
		{
			if (m_bButtonLabelOffsetEvaluated)
				return;
				
			// If button label is empty string, return
			if (CStringExt.IsNullOrEmpty(m_sButtonLabel))
				return;

			// If label is too wide, clear it
			int nButtonLabelWidth=(int)(i_oGraphics.MeasureString(m_sButtonLabel,
					m_dgrDataGrid.Font)).Width;
			// A label wider than the button is emptied for good; the cache flag stays unset, and
			// later calls return early on the empty label.
			if (nButtonLabelWidth>m_nButtonWidth)
			{
				m_sButtonLabel="";
				return;
			}

			// Vertical

			CUfxAssert.IsNotNull(m_sButtonLabel);
					// Centres the label vertically. Example: a 20-pixel button height and a
					// 13-pixel text height give (20-13)/2 = 3; a negative result is clamped to 0.
					m_nTextOffset_Height=(i_oButtonBounds.Height-
				(int)(i_oGraphics.MeasureString(m_sButtonLabel,
					m_dgrDataGrid.Font)).Height)/2;
			if (m_nTextOffset_Height<0)
				m_nTextOffset_Height=0;

			// Horizontal
			m_nTextOffset_Width=(i_oButtonBounds.Width-
				(int)(i_oGraphics.MeasureString(m_sButtonLabel,
				m_dgrDataGrid.Font)).Width)/2;
			if (m_nTextOffset_Width<0)
				m_nTextOffset_Width=0;
				
			m_bButtonLabelOffsetEvaluated=true;
		}
		#endregion


		#region Implementation
		private void OnDgrDataGrid_MouseDown(object i_oSender, System.Windows.Forms.MouseEventArgs i_oArgs)
		{
			// Clears any earlier press first, so a click outside the button leaves no row drawn
			// pushed.
			m_nClickedRow=-1;
			HandleMouseClicked(i_oArgs);
			this.Invalidate();
		}

		private void OnDgrDataGrid_MouseUp(object i_oSender, System.Windows.Forms.MouseEventArgs i_oArgs)
		{
			// Runs for every mouse up on the grid; it acts only when the matching mouse down
			// landed on this column's button.
			if (m_nClickedRow<0)
				return;

			// Cancels the edit on the pressed row before the delegate runs, then repaints the
			// button released.
			Abort(m_nClickedRow);
			m_nClickedRow=-1;
			this.Invalidate();

			CUfxAssert.IsNotNull(m_oArgs);
			if (m_delDataGridButtonTextFieldClickHandler!=null)
				m_delDataGridButtonTextFieldClickHandler(this, m_oArgs);
			m_oArgs=null;
		}


		/// <summary>
		/// Returns true and records the press only when the click is in this column, on the current
		/// row of the CurrencyManager, and within the leftmost m_nButtonWidth pixels of that cell.
		/// </summary>
		private bool ButtonClicked(System.Windows.Forms.MouseEventArgs i_oArgs)
		{
			DataRowView oCurrentRow=GetCurrentRow();
			if (oCurrentRow==null)
				return(false);

			if (base.IsCurrentRowReadOnly(oCurrentRow))
				return(false);

			CUfxAssert.IsNotNull(m_dgrDataGrid);
			if (m_dgrDataGrid==null)
				return(false);

			// Get point
			Point oPoint=new Point(i_oArgs.X, i_oArgs.Y);

			// Check, if point is in button bounds
			System.Windows.Forms.DataGrid.HitTestInfo oHTInfo=m_dgrDataGrid.HitTest(oPoint);
			
			// Check, if click in this column
			if (MappingName!=GetColumnName(oHTInfo.Column))
				return(false);

			// Check if clicked row is current row
			CurrencyManager cmCellCurrencyManager=GetCurrencyManager();
			if (cmCellCurrencyManager==null)
				return(false);
			if (cmCellCurrencyManager.Position!=oHTInfo.Row)
				return(false);

			// Compute row bounds
			Graphics oGr=Graphics.FromHwnd(m_dgrDataGrid.Handle);
			Rectangle oCellBounds=m_dgrDataGrid.GetCellBounds(oHTInfo.Row, oHTInfo.Column);
			oGr.Dispose();

			// Compute button boudns
			oCellBounds.Width=m_nButtonWidth;

			if (!oCellBounds.Contains(oPoint))
				return(false);

			// Set clicked row, warning: OnMouseDown and OnMouseUp use this value
			m_nClickedRow=oHTInfo.Row;

			// Set args
			m_oArgs=new CDataGridButtonTextFieldClickEventArgs(oHTInfo.Row, 
				oHTInfo.Column,
				this.MappingName);
			return(true);
		}


		/// <summary>
		/// Looks only at the first table style of the grid, so columns are resolved by their
		/// position in that style.
		/// </summary>
		private string GetColumnName(int i_nColumn)
		{
			if (i_nColumn<0)
				return(null);

			if (m_dgrDataGrid==null)
				return(null);

			if (m_dgrDataGrid.TableStyles.Count==0)
				return(null);

			if (m_dgrDataGrid.TableStyles[0].GridColumnStyles.Count<=i_nColumn)
				return(null);

			return(m_dgrDataGrid.TableStyles[0].GridColumnStyles[i_nColumn].MappingName);
		}

		private void HandleMouseClicked(MouseEventArgs i_oArgs)
		{
			if (!ButtonClicked(i_oArgs))
				return;

			this.Invalidate();
		}


		/// <summary>
		/// The icon counts as visible when the row holds a non-empty column error for this column's
		/// mapping name.
		/// </summary>
		private bool IsErrorIconVisible(System.Data.DataRow i_drCurrentRow)
		{
			if (i_drCurrentRow==null)
				return(false);

			string sColumnError=i_drCurrentRow.GetColumnError(this.MappingName);
			if (CStringExt.IsNullOrEmpty(sColumnError))
				return(false);

			return(true);
		}

		private int GetErrorIconOffset(DataRow i_drCurrentRow)
		{
			if (!IsErrorIconVisible(i_drCurrentRow))
				return(0);

			// Ok, return size
			return(def_nErrorProviderIconWidth);
		}
		#endregion
	}
}
