// Stand-in for Unity's Application, Cursor and Debug, not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string _PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");

        /// <summary>False unless the host says the game runs in the editor.</summary>
        public static bool isEditor { get; set; }

        /// <summary>Set by Quit; the host's loop can see it.</summary>
        public static bool QuitCalled { get; internal set; }

        /// <summary>An existing folder; the host can point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_PersistentDataPath);
                return _PersistentDataPath;
            }
            // Settable here, unlike Unity, where persistentDataPath is read-only.
            set { _PersistentDataPath = value; }
        }

        public static void Quit()
        {
            QuitCalled = true;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
