namespace SolidWorksBatchGUI.Properties
{
    /// <summary>
    /// The program's resources, embedded in the assembly (see the csproj).
    /// </summary>
    internal static class Resources
    {
        private static System.Drawing.Icon favicon_;

        /// <summary>
        /// The window icon (a blank placeholder).
        /// </summary>
        internal static System.Drawing.Icon favicon
        {
            get
            {
                if (favicon_ == null)
                {
                    using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("SolidWorksBatchGUI.Properties.favicon.ico"))
                    {
                        favicon_ = new System.Drawing.Icon(stream);
                    }
                }
                return favicon_;
            }
        }
    }
}
