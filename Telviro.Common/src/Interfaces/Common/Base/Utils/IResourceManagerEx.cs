namespace Telviro.Interfaces.Common.Base.Utils
{
    /// <summary>
    /// Resource text lookup.
    /// </summary>
    public interface IResourceManagerEx
    {
        string GetResourceString(string i_sResourceId);
    }
}
