/*
 * Hands out lazily created log4net loggers: Log is named after the Shared type, and ServiceLog is
 * named "ServiceLog".
 */
using log4net.Config;
using log4net;

namespace time.track.utils
{
    public class Shared
    {
        static ILog log;
        public static ILog Log
        {
            get
            {
                if (log == null)
                {
                    // Configure reads the log4net settings from the application's configuration
                    // file. Each property calls it on its first read, before returning its logger.
                    XmlConfigurator.Configure();
                    log = LogManager.GetLogger(typeof(Shared));
                }

                return log;
            }
        }

        private static ILog serviceLog;
        public static ILog ServiceLog
        {
            get
            {
                if (serviceLog == null)
                {
                    XmlConfigurator.Configure();
                    serviceLog = LogManager.GetLogger("ServiceLog");
                }

                return serviceLog;
            }
        }
    }

}
