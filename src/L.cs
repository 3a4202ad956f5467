/*
 * Gives the program one shared log4net logger named TachoSync, fetched from LogManager on each
 * access of L.Log. It also adds Notice and Verbose extension methods for two log4net levels that
 * ILog has no methods for, passing L as the boundary type used for caller location.
 */
using System;
using System.Reflection;

namespace MelreLix
{
  public static class L
  {
    public static log4net.ILog Log => Logger("TachoSync");
    public static log4net.ILog Logger(string name) => log4net.LogManager.GetLogger(name);

    public static void Notice(this log4net.ILog log, string message, Exception exception)
      => log.Logger.Log(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType, log4net.Core.Level.Notice, message, exception);
    public static void Notice(this log4net.ILog log, string message)
      => log.Notice(message, null);
    public static void Verbose(this log4net.ILog log, string message, Exception exception)
      => log.Logger.Log(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType, log4net.Core.Level.Verbose, message, exception);
    public static void Verbose(this log4net.ILog log, string message)
      => log.Verbose(message, null);
  }
}
