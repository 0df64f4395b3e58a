namespace Playkanaler
{
    /// <summary>
    /// The number goes into the sitemap address, so TV3 gives "2se"; the name is the root tab's
    /// title.
    /// </summary>
    public enum ViasatChannel
    {
        Sport = 1,
        TV3 = 2,
        TV6 = 3,
        TV8 = 4
    }
}
