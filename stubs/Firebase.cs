// Stands in for Firebase: analytics events are printed; the realtime database is the local JSON
// file named by the environment variable HUNGRY_DINO_FIREBASE (no file: no data). No network.
using System;
using System.IO;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public string DatabaseUrl { get; set; }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => app.DatabaseUrl = url;
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => UnityEngine.Host.Print("[analytics] " + name);
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference { get; } = new DatabaseReference();
    }

    public class DatabaseReference
    {
        // A handler added gets at once the file as it is then; nothing changes it later.
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                string path = Environment.GetEnvironmentVariable("HUNGRY_DINO_FIREBASE");
                string json = File.Exists(path) ? File.ReadAllText(path) : null;
                value(this, new ValueChangedEventArgs { Snapshot = new DataSnapshot { json = json } });
            }
            remove
            {
            }
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public DataSnapshot Snapshot { get; internal set; }
        public DatabaseError DatabaseError => null;
    }

    public class DatabaseError
    {
        public string Message => null;
    }

    public class DataSnapshot
    {
        internal string json;
        public string GetRawJsonValue() => json;
    }
}
