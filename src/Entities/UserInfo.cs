namespace LANROTIX.Entities
{
    /// <summary>
    /// The user logged in on this station; set by the login window.
    /// </summary>
    public static class UserInfo
    {
        public static int Idx { get; set; }
        public static string ID { get; set; }
        public static string PWD { get; set; }
        /// <summary>
        /// 0 means no access to the code and admin menus.
        /// </summary>
        public static int Auth { get; set; }
    }
}
