/*
 * Writes a message to the console behind its bracketed type, e.g. "[Information] started".
 */
using System;

namespace MyPaperVoc_IV
{
    public static class Logger
    {
        public enum LogType
        {
            Information
        }

        public static void Log(string message, LogType type)
        {
            Console.WriteLine("[" + type + "] " + message);
        }
    }
}
