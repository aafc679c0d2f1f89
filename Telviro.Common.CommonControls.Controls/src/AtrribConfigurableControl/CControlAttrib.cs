/*
 * Pairs one attribute type with its value. The type is fixed when the pair is created, but the
 * value can be replaced later, so the container can update an existing attribute in place instead
 * of making a new entry.
 */
namespace Telviro.Common.CommonControls.Controls.AtrribConfigurableControl
{
    internal class CControlAttrib
    {

        private readonly CControlAttribContainer.EControlAttribType m_eAttribType;
        private object m_oValue;

        public CControlAttrib(CControlAttribContainer.EControlAttribType i_eAttribType, object i_oValue)
        {
            this.m_eAttribType = i_eAttribType;
            this.m_oValue = i_oValue;
        }

        public CControlAttribContainer.EControlAttribType p_eAtrribType
        {
            get
            {
                return m_eAttribType;
            }
        }


        public object p_oValue
        {
            get
            {
                return m_oValue;
            }
            set
            {
                m_oValue = value;
            }
        }
    } // end of class CControlAttrib
}
