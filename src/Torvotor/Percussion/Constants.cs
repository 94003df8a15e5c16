namespace Torvotor.Percussion
{
    public static class Constants
    {
        /// <summary>
        /// The page that the menu's ad button opens; a placeholder, since the real address is not known.
        /// </summary>
        private const string MENU_AD_URL = "https://example.com/more-games";

        public static string GetMenuAdURL()
        {
            return MENU_AD_URL;
        }
    }
}
