// Stand-in for the Flurry analytics SDK: the service can't be reached here, so each call is printed on one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlurrySDK
{
    public static class Flurry
    {
        public enum LogLevel
        {
            VERBOSE
        }

        public static void SetVersionName(string versionName)
        {
            Console.WriteLine("Flurry version " + versionName);
        }

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Console.WriteLine("Flurry event " + eventName + " {"
                + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        }

        /// <summary>
        /// Collects the session settings; Build starts the session (prints them with the key).
        /// </summary>
        public class Builder
        {
            private readonly List<string> settings = new List<string>();

            public Builder WithLogEnabled(bool enabled) => With("logEnabled", enabled);
            public Builder WithLogLevel(LogLevel level) => With("logLevel", level);
            public Builder WithCrashReporting(bool enabled) => With("crashReporting", enabled);
            public Builder WithIncludeBackgroundSessionsInMetrics(bool include) => With("includeBackgroundSessionsInMetrics", include);
            public Builder WithContinueSessionMillis(long millis) => With("continueSessionMillis", millis);

            public void Build(string apiKey)
            {
                Console.WriteLine("Flurry init key=" + apiKey + " {" + string.Join(", ", settings) + "}");
            }

            private Builder With(string name, object value)
            {
                settings.Add(name + "=" + value);
                return this;
            }
        }
    }
}
