namespace Telviro.Common.Components.ProgramSecurity
{
    /// <summary>
    /// Program security data handed to the application core. It holds data only.
    /// </summary>
    public class CProgramSecurityData
    {
    }
}
