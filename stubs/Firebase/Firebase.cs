// Stand-in for the Firebase SDK (app dependency check and Analytics): reports go to the console and to FirebaseAnalytics.logged, nothing leaves the machine.
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableDisabled,
        UnavailableInvalid,
        UnavailableMissing,
        UnavailablePermission,
        UnavailableUpdaterequired,
        UnavailableUpdating,
        UnavailableOther
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // In this stub the check always completes at once with Available. The real SDK checks
            // Google Play services on Android, may try to fix them, and can report the other
            // statuses.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string name;
        readonly string value;

        public Parameter(string name, string value) { this.name = name; this.value = value; }
        public Parameter(string name, long value) : this(name, value.ToString(CultureInfo.InvariantCulture)) { }
        public Parameter(string name, double value) : this(name, value.ToString(CultureInfo.InvariantCulture)) { }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        // What was reported, without the "[analytics] " prefix. Lock it when reading.
        public static List<string> logged = new List<string>();

        static void Report(string line)
        {
            lock (logged)
            {
                logged.Add(line);
            }
            UnityEngine.Debug.Log("[analytics] " + line);
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Report(enabled ? "collection on" : "collection off");
        }

        public static void SetUserProperty(string name, string value)
        {
            Report("user property " + name + "=" + value);
        }

        public static void SetUserId(string userId)
        {
            Report("user id " + userId);
        }

        public static void LogEvent(string name)
        {
            Report("event " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                LogEvent(name);
                return;
            }
            Report("event " + name + " " + string.Join(", ", (object[])parameters));
        }

        public static void LogEvent(string name, string parameterName, string value)
        {
            LogEvent(name, new Parameter(parameterName, value));
        }

        public static void LogEvent(string name, string parameterName, double value)
        {
            LogEvent(name, new Parameter(parameterName, value));
        }

        public static void LogEvent(string name, string parameterName, long value)
        {
            LogEvent(name, new Parameter(parameterName, value));
        }

        public static void LogEvent(string name, string parameterName, int value)
        {
            LogEvent(name, new Parameter(parameterName, (long)value));
        }
    }
}
