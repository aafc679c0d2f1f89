/*
 * Immutable event data for a press of the button in a grid button-text column: the grid row and
 * column indexes and the column's mapping name, all fixed in the constructor.
 */
using System;

namespace Telviro.Common.CommonControls.Controls
{
	public class CDataGridButtonTextFieldClickEventArgs : EventArgs
	{
		private readonly string m_sMappingName=null;
		private readonly int m_nRow=-1;
		private readonly int m_nColumn=-1;

		/// <summary>
		/// All three fields take their values here, so the -1 and null field initializers never
		/// show through an instance.
		/// </summary>
		public CDataGridButtonTextFieldClickEventArgs(int i_nRow,
			int i_nColumn,
			string i_sMappingName)
		{
			m_nRow=i_nRow;
			m_nColumn=i_nColumn;
			m_sMappingName=i_sMappingName;
		}


		public int p_nRow
		{
			get
			{
				return(m_nRow);
			}
		}

		public int p_nColumn
		{
			get
			{
				return(m_nColumn);
			}
		}
		
		public string p_sMappingName
		{
			get
			{
				return(m_sMappingName);
			}
		}
	}
}
