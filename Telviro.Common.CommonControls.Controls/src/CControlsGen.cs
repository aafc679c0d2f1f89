using System;
using System.Threading;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Collections;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Generates buffered controls in a background thread.
	/// </summary>
	public abstract class CControlsGen
	{
		#region private consts
		
		//***********************************************************
		// DataGridTextField

		/// <summary>
		/// the generator stops filling the buffer at this number of DataGridTextFields
		/// </summary>
		private const int def_nDataGridTextField_BufferCapacity = 1000;

		/// <summary>
		/// fill up the buffer to this value at start
		/// </summary>
		private const int def_nDataGridTextField_BufferInitSize = 150;

		/// <summary>
		/// number of DataGridTextFields created per generator cycle
		/// </summary>
		private const int def_nDataGridTextField_BufferGrow = 10;
		
		#endregion

		#region private members

		//buffered DataGridTextFields
		private static CSignaledQueue sm_oDataGridTextField_Buffer;
		
		//thread for the gen
		private static Thread	sm_oControlsGenThread = null;
		private static bool		sm_bControlsGenThread_DoWork;
		private static int		sm_nCounterGC;
		
		#endregion

		#region public start stop

		/// <summary>
		/// start the controls generator
		/// </summary>
		public static void StartGen() {
			// A second start is ignored while a generator thread is already registered.
			if (sm_oControlsGenThread != null) {
				return;
			}

			//init buffers
			InitBuffer_DataGridTextField();

			// start the thread that is trying to generate new buffers
			sm_oControlsGenThread = new Thread(new ThreadStart(ControlsGen));
			sm_bControlsGenThread_DoWork = true;
			sm_oControlsGenThread.Start();
		}

		public static void StopGen() {
			// The running thread ends at its next loop check; clearing the reference makes
			// GetDataGridTextField create fields directly from now on.
			sm_bControlsGenThread_DoWork = false;
			sm_oControlsGenThread = null;
		}

		#endregion

		internal static CDataGridTextField GetDataGridTextField() {
			// Without a running generator there is no buffer to draw from, so a field is built on
			// the calling thread.
			if (sm_oControlsGenThread == null) {
				return new CDataGridTextField();
			}
			CDataGridTextField oDataGridTextField = sm_oDataGridTextField_Buffer.GetObject() as CDataGridTextField;
			// Polls every 100 ms until the generator refills the buffer; with the generator
			// stopped but a reference still set, this would wait indefinitely.
			while (oDataGridTextField == null) {
				Thread.Sleep(100);
				oDataGridTextField = sm_oDataGridTextField_Buffer.GetObject() as CDataGridTextField;
			}
			return oDataGridTextField;
		}

		#region generator

		private  static void ControlsGen() {
			// A thread that is no longer the registered one stops, so a restart never leaves two
			// generators filling the buffer.
			while (sm_bControlsGenThread_DoWork && sm_oControlsGenThread == Thread.CurrentThread) {
				// At capacity the generator idles for 500 ms and checks again instead of adding
				// more.
				if (sm_oDataGridTextField_Buffer.p_nSize >= def_nDataGridTextField_BufferCapacity) {
					Thread.Sleep(500);
					continue;
				}
				for (int n =0; n < def_nDataGridTextField_BufferGrow; n++ ) 
					sm_oDataGridTextField_Buffer.PutObject(new CDataGridTextField());

				// Counts cycles, not fields: with 10 fields per cycle and a threshold of 150, a
				// collection is forced after every 1500 generated fields.
				sm_nCounterGC++;
				if (sm_nCounterGC >= def_nDataGridTextField_BufferInitSize) {
					GC.Collect();
					sm_nCounterGC = 0;
				}
				Thread.Sleep(50);
			}
		}

		#endregion

		#region init functions
		private static void InitBuffer_DataGridTextField() {
			// The ten extra slots leave room for one full growth cycle of 10 above the capacity
			// check.
			sm_oDataGridTextField_Buffer = new CSignaledQueue(def_nDataGridTextField_BufferCapacity+def_nDataGridTextField_BufferGrow);
			for (int n =0; n < def_nDataGridTextField_BufferInitSize; n++) {
				sm_oDataGridTextField_Buffer.PutObject(new CDataGridTextField());
			}
		}
		#endregion
	}
}
