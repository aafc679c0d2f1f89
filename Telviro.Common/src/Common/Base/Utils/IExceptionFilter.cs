namespace Telviro.Common.Base.Utils
{
    /// <summary>
    /// Filter of the exceptions raised in a form, handed to CFormCore.
    /// </summary>
    public interface IExceptionFilter
    {
    }
}
