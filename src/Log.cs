namespace Alpha.DJAIFIX
{
    using log4net;
    using log4net.Config;

    /// <summary>
    /// Hands back the program's log4net logger, configured once from the log4net section of
    /// App.config.
    /// </summary>
    public static class Log
    {
        private static ILog Logger;

        public static ILog getLog()
        {
            if (Logger == null)
            {
                XmlConfigurator.Configure();
                Logger = LogManager.GetLogger(typeof(Log));
            }
            return Logger;
        }
    }
}
