/*
 * Formats one log line with the local time, level, application and user, appends the exception's
 * own text when there is one, and sends it to Trace. Both SchreibeException overloads lead into
 * SchreibeLogEintrag, and the shorter overload always uses the Error level.
 */
using System;
using System.Diagnostics;

namespace ElvoNex
{
    public enum LogLevel
    {
        Info,
        Warn,
        Error,
        Fehler,
        Emergency
    }

    /// <summary>Schreibt Logeinträge über System.Diagnostics.Trace.</summary>
    public static class LogSchreiber
    {
        public static void SchreibeLogEintrag(LogLevel level, string meldung, string userId, string anwendung, Exception fehler = null)
        {
            var eintrag = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} [{anwendung}] {userId}: {meldung}";
            if (fehler != null)
                eintrag += Environment.NewLine + fehler;

            // Only Info and Warn have their own Trace calls; Error, Fehler and Emergency all go
            // out through TraceError.
            if (level == LogLevel.Info)
                Trace.TraceInformation(eintrag);
            else if (level == LogLevel.Warn)
                Trace.TraceWarning(eintrag);
            else
                Trace.TraceError(eintrag);
        }

        public static void SchreibeException(LogLevel level, Exception fehler, string userId, string anwendung)
        {
            SchreibeLogEintrag(level, fehler.Message, userId, anwendung, fehler);
        }

        public static void SchreibeException(Exception fehler, string userId, string anwendung = "")
        {
            SchreibeException(LogLevel.Error, fehler, userId, anwendung);
        }
    }
}
