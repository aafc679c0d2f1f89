namespace Telviro.Common.Base.Collections
{
    using System.Collections.Generic;

    /// <summary>
    /// Dictionary with an initial capacity.
    /// </summary>
    public class CUfxDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public CUfxDictionary(int i_nCapacity)
            : base(i_nCapacity)
        {
        }
    }
}
