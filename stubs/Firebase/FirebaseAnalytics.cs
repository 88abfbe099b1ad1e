// Stand-in for Firebase Analytics (Firebase.Analytics): each setting and each event with its parameters writes a line "[analytics] ...". Not the real service.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics;

public sealed class Parameter
{
    internal readonly string text;

    public Parameter(string parameterName, string parameterValue)
    {
        text = parameterName + "=" + parameterValue;
    }

    public Parameter(string parameterName, long parameterValue) : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)) { }
    public Parameter(string parameterName, double parameterValue) : this(parameterName, FirebaseAnalytics.Format(parameterValue)) { }
}

public static class FirebaseAnalytics
{
    public const string UserPropertySignUpMethod = "sign_up_method";
    public const string EventLogin = "login";
    public const string EventPostScore = "post_score";
    public const string EventJoinGroup = "join_group";
    public const string EventLevelUp = "level_up";
    public const string ParameterScore = "score";
    public const string ParameterGroupId = "group_id";
    public const string ParameterLevel = "level";
    public const string ParameterCharacter = "character";

    /// <summary>
    /// Every setting and event here only prints a line to standard output, unlike Firebase
    /// Analytics, which records them for its service.
    /// </summary>
    static void Write(string line) => Console.WriteLine("[analytics] " + line);

    // A float widened to double prints as the float it was (3.14, not 3.1400001049041748).
    internal static string Format(double value) =>
        (double)(float)value == value ? ((float)value).ToString(CultureInfo.InvariantCulture) : value.ToString("R", CultureInfo.InvariantCulture);

    public static void SetAnalyticsCollectionEnabled(bool enabled) => Write("collection " + (enabled ? "enabled" : "disabled"));
    public static void SetUserProperty(string name, string property) => Write("user property " + name + "=" + property);
    public static void SetUserId(string userId) => Write("user id " + userId);
    public static void SetMinimumSessionDuration(TimeSpan timeSpan) => Write("minimum session duration " + timeSpan.TotalSeconds.ToString(CultureInfo.InvariantCulture) + "s");
    public static void SetSessionTimeoutDuration(TimeSpan timeSpan) => Write("session timeout " + timeSpan.TotalSeconds.ToString(CultureInfo.InvariantCulture) + "s");

    /// <summary>
    /// Events are printed even after collection is disabled, unlike Firebase Analytics, which stops
    /// collecting them.
    /// </summary>
    public static void LogEvent(string name) => Write("event " + name);
    public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
    public static void LogEvent(string name, string parameterName, long parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
    public static void LogEvent(string name, string parameterName, int parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
    public static void LogEvent(string name, string parameterName, double parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
    public static void LogEvent(string name, string parameterName, float parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
    public static void LogEvent(string name, params Parameter[] parameters) => Write("event " + name + string.Concat(parameters.Select(p => " " + p.text)));
}
