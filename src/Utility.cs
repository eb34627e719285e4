namespace QLLINHKIEN.DAL
{
    /// <summary>
    /// Held by the BLL classes; none of its members is called yet.
    /// </summary>
    class Utility
    {
    }
}
