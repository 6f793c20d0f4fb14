/*
 * Formats messages and sends them to Unity's console. The Exception extensions build message text
 * and log it at exception level. FormatLog joins a header and an optional message, and
 * LogToConsole wraps the result with the level name and a UTC timestamp, then picks the matching
 * Debug method.
 */
using UnityEngine;
using System;

namespace RaldaVio.Bridge
{
    public static class DorranixBridgeDebug
    {
        /// <summary>
        /// Goes through LogException, so Unity receives a new Exception wrapping this text, not the
        /// original exception object.
        /// </summary>
        public static void Log(this Exception ex, string header = null, bool isShort = true)
        {
            LogException(header, ex.GetMessage(isShort));
        }

        /// <summary>
        /// The short form gives the message plus the inner message; the long form adds stack traces
        /// and Source for both. Each part is added only if non-empty, so a null ex yields an empty
        /// string.
        /// </summary>
        public static string GetMessage(this Exception ex, bool isShort = true)
        {
            var msg = string.Empty;

            if (isShort)
            {
                if (string.IsNullOrEmpty(ex?.Message) == false)
                    msg += ex?.Message;

                if (string.IsNullOrEmpty(ex?.InnerException?.Message) == false)
                    msg += "\n" + ex?.InnerException?.Message;
            }
            else
            {
                if (string.IsNullOrEmpty(ex?.Message) == false)
                    msg += ex?.Message;

                if (string.IsNullOrEmpty(ex?.StackTrace) == false)
                    msg += "\n" + ex?.StackTrace;

                if (string.IsNullOrEmpty(ex?.Source) == false)
                    msg += "\n" + ex?.Source;

                if (string.IsNullOrEmpty(ex?.InnerException?.Message) == false)
                    msg += "\n" + ex?.InnerException?.Message;

                if (string.IsNullOrEmpty(ex?.InnerException?.StackTrace) == false)
                    msg += "\n" + ex?.InnerException?.StackTrace;

                if (string.IsNullOrEmpty(ex?.InnerException?.Source) == false)
                    msg += "\n" + ex?.InnerException?.Source;
            }

            return msg;
        }

        public static void Log(string header, string message = null)
        {
            FormatLog(LogType.Log, header, message);
        }

        public static void LogWarning(string header, string message = null)
        {
            FormatLog(LogType.Warning, header, message);
        }

        public static void LogException(string header, string message = null)
        {
            FormatLog(LogType.Exception, header, message);
        }


        public static void LogError(string header, string message = null)
        {
            FormatLog(LogType.Error, header, message);
        }

        
        private static void FormatLog(LogType logType, string header, string message = null)
        {
            var fullMessage = string.Empty;

            if (string.IsNullOrEmpty(header))
            {
                // A missing header is replaced with placeholder text, so a message never starts
                // empty.
                fullMessage += "Header of message is null";
            }
            else
            {
                fullMessage += header;
            }

            if (string.IsNullOrEmpty(message) == false)
            {
                // Counts newlines: "a\nb" has one, giving "header | a\nb", while "a\nb\nc" has two
                // and goes on its own line after the header.
                if ((message.Length - message.Replace("\n", string.Empty).Length) > 1)
                {
                    fullMessage += "\n" + message;
                }
                else
                {
                    fullMessage += " | " + message;
                }
            }

            LogToConsole(fullMessage, logType);
        }

        private static void LogToConsole(string logMessage, LogType logType)
        {
            // The interpolation keeps {{0}} as {0}, and string.Format then inserts the message, so
            // braces in the message are never treated as format items. PadRight(8) pads "LOG" to
            // eight characters, and each newline becomes newline plus tab, indenting every line
            // inside the brackets.
            logMessage = string.Format($"{logType.ToString().ToUpper().PadRight(8)} | {DateTime.UtcNow.ToString()}\n[\n\t{{0}}\n]", logMessage.Replace("\n", "\n\t"));

            switch (logType)
            {
                // Only the four levels FormatLog is called with produce output; any other LogType
                // prints nothing.
                default:
                    return;

                case LogType.Log:
                    Debug.Log(logMessage);
                    return;

                case LogType.Warning:
                    Debug.LogWarning(logMessage);
                    return;

                case LogType.Error:
                    Debug.LogError(logMessage);
                    return;

                case LogType.Exception:
                    // The stack trace shown comes from this new Exception, not from where the
                    // original problem arose.
                    Debug.LogException(new Exception(logMessage));
                    return;
            }
        }
    }
}
