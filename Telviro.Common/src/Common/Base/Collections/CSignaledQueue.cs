namespace Telviro.Common.Base.Collections
{
    using System.Collections.Generic;

    /// <summary>
    /// Thread-safe queue of objects shared by a producer thread and its consumers. GetObject
    /// returns null when the queue is empty.
    /// </summary>
    public class CSignaledQueue
    {
        #region Pola

        private readonly Queue<object> m_oQueue;

        #endregion Pola

        #region Konstruktor

        public CSignaledQueue(int i_nCapacity)
        {
            m_oQueue = new Queue<object>(i_nCapacity);
        }

        #endregion Konstruktor

        #region Właściwości

        /// <summary>
        /// Number of objects in the queue.
        /// </summary>
        public int p_nSize
        {
            get
            {
                lock (m_oQueue)
                {
                    return m_oQueue.Count;
                }
            }
        }

        #endregion Właściwości

        #region Metody

        public void PutObject(object i_oObject)
        {
            lock (m_oQueue)
            {
                m_oQueue.Enqueue(i_oObject);
            }
        }

        public object GetObject()
        {
            lock (m_oQueue)
            {
                return m_oQueue.Count > 0 ? m_oQueue.Dequeue() : null;
            }
        }

        #endregion Metody
    }
}
