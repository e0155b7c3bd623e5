namespace DravaNia.Services
{
    /// <summary>
    /// Opens a link in a custom tab; the head registers its implementation.
    /// </summary>
    public interface ICCT
    {
        void OpenLink(string link);
    }
}
