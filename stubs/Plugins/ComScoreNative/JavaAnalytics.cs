// Stand-in for the comScore Android SDK's com.comscore.Analytics, EventInfo and Vce: measurements are kept in lists, nothing is sent.
using System.Collections.Generic;

namespace ComScore.Native
{
    // One measurement the SDK would send: its kind ("view", "hidden", "aggregate") and the labels it carries.
    public sealed class Measurement
    {
        public readonly string Kind;
        public readonly Dictionary<string, string> Labels;

        public Measurement(string kind, Dictionary<string, string> labels)
        {
            Kind = kind;
            Labels = labels;
        }
    }

    // Answers the static methods of com.comscore.Analytics.
    public sealed class JavaAnalytics
    {
        /// <summary>
        /// getVersion here and JavaVceClass.getVersion both return this fixed string, not the
        /// version of an installed SDK.
        /// </summary>
        public const string SdkVersion = "5.0.0";

        public readonly JavaConfiguration Configuration = new JavaConfiguration();
        public readonly List<Measurement> Measurements = new List<Measurement>();
        // The simple notifications in the order they came (e.g. "notifyUxActive", "flushOfflineCache").
        public readonly List<string> Notifications = new List<string>();
        public int LogLevel = 2;
        public bool Started;
        public object StartContext;

        public string getVersion() { return SdkVersion; }
        public int getLogLevel() { return LogLevel; }
        public void setLogLevel(int level) { LogLevel = level; }
        public JavaConfiguration getConfiguration() { return Configuration; }

        /// <summary>
        /// Only records the context and sets Started; no collection begins as in the SDK, and the
        /// measuring methods below do not look at Started, so events sent before start are still
        /// recorded.
        /// </summary>
        public void start(object context)
        {
            StartContext = context;
            Started = true;
        }

        public void notifyViewEvent() { Measure("view", null); }
        public void notifyViewEvent(JavaHashMap labels) { Measure("view", JavaHashMap.ToLabels(labels)); }
        public void notifyViewEvent(JavaEventInfo eventInfo) { Measure("view", eventInfo.Labels); }
        public void notifyHiddenEvent() { Measure("hidden", null); }
        public void notifyHiddenEvent(JavaHashMap labels) { Measure("hidden", JavaHashMap.ToLabels(labels)); }
        public void notifyHiddenEvent(JavaEventInfo eventInfo) { Measure("hidden", eventInfo.Labels); }
        public void aggregate(JavaHashMap labels) { Measure("aggregate", JavaHashMap.ToLabels(labels)); }
        public void aggregate(JavaEventInfo eventInfo) { Measure("aggregate", eventInfo.Labels); }

        /// <summary>
        /// Holds only the persistent labels, the SDK version and the application name and version;
        /// the SDK's tracking properties also carry device and usage values that this stub never
        /// gathers.
        /// </summary>
        public JavaHashMap getTrackingProperties()
        {
            var properties = new Dictionary<string, string>(Configuration.Settings.PersistentLabels);
            properties["ns_ap_sv"] = SdkVersion;
            if (Configuration.Settings.ApplicationName != null) properties["ns_ap_an"] = Configuration.Settings.ApplicationName;
            if (Configuration.Settings.ApplicationVersion != null) properties["ns_ap_ver"] = Configuration.Settings.ApplicationVersion;
            return JavaHashMap.From(properties);
        }

        public void notifyUserInteraction() { Notifications.Add("notifyUserInteraction"); }
        public void notifyUxActive() { Notifications.Add("notifyUxActive"); }
        public void notifyUxInactive() { Notifications.Add("notifyUxInactive"); }
        public void notifyEnterForeground() { Notifications.Add("notifyEnterForeground"); }
        public void notifyExitForeground() { Notifications.Add("notifyExitForeground"); }
        public void updateUsageProperties() { Notifications.Add("updateUsageProperties"); }
        public void flushOfflineCache() { Notifications.Add("flushOfflineCache"); }
        public void clearOfflineCache() { Notifications.Add("clearOfflineCache"); }

        public void clearInternalData()
        {
            Notifications.Add("clearInternalData");
            Measurements.Clear();
        }

        // A measurement carries the persistent labels, overridden by the event's own labels; a disabled SDK measures nothing.
        void Measure(string kind, Dictionary<string, string> eventLabels)
        {
            if (!Configuration.Enabled) return;
            var labels = new Dictionary<string, string>(Configuration.Settings.PersistentLabels);
            if (eventLabels != null)
                foreach (var pair in eventLabels) labels[pair.Key] = pair.Value;
            Measurements.Add(new Measurement(kind, labels));
        }
    }

    // com.comscore.EventInfo
    public sealed class JavaEventInfo
    {
        public Dictionary<string, string> Labels = new Dictionary<string, string>();
        public readonly Dictionary<string, Dictionary<string, string>> PublisherLabels = new Dictionary<string, Dictionary<string, string>>();

        public JavaHashMap getLabels() { return JavaHashMap.From(Labels); }
        public void setLabels(JavaHashMap labels) { Labels = JavaHashMap.ToLabels(labels); }
        public string getLabel(string name) { return JavaClientConfiguration.Get(Labels, name); }
        public bool containsLabel(string name) { return Labels.ContainsKey(name); }
        public void setLabel(string name, string value) { Labels[name] = value; }
        public void removeLabel(string name) { Labels.Remove(name); }
        public void removeAllLabels() { Labels.Clear(); }

        public void setPublisher(string publisherId) { Publisher(publisherId); }
        public void removePublisher(string publisherId) { PublisherLabels.Remove(publisherId); }
        public bool containsPublisher(string publisherId) { return PublisherLabels.ContainsKey(publisherId); }
        public void setPublisherLabels(string publisherId, JavaHashMap labels) { PublisherLabels[publisherId] = JavaHashMap.ToLabels(labels); }
        public void setPublisherLabel(string publisherId, string name, string value) { Publisher(publisherId)[name] = value; }
        public void removePublisherLabel(string publisherId, string name) { Publisher(publisherId).Remove(name); }
        public void removeAllPublisherLabels(string publisherId) { Publisher(publisherId).Clear(); }

        public JavaHashMap getPublisherLabels(string publisherId)
        {
            Dictionary<string, string> labels;
            return PublisherLabels.TryGetValue(publisherId, out labels) ? JavaHashMap.From(labels) : null;
        }

        public string getPublisherLabel(string publisherId, string name)
        {
            Dictionary<string, string> labels;
            return PublisherLabels.TryGetValue(publisherId, out labels) ? JavaClientConfiguration.Get(labels, name) : null;
        }

        public bool containsPublisherLabel(string publisherId, string name)
        {
            Dictionary<string, string> labels;
            return PublisherLabels.TryGetValue(publisherId, out labels) && labels.ContainsKey(name);
        }

        Dictionary<string, string> Publisher(string publisherId)
        {
            Dictionary<string, string> labels;
            if (!PublisherLabels.TryGetValue(publisherId, out labels)) PublisherLabels[publisherId] = labels = new Dictionary<string, string>();
            return labels;
        }
    }

    // com.comscore.Vce: the object behind the SDK's shared VCE instance.
    public sealed class JavaVce
    {
    }

    // Answers the static methods of com.comscore.Vce.
    public sealed class JavaVceClass
    {
        /// <summary>
        /// JavaVce declares no members, so the shared instance offers none of the SDK's VCE
        /// methods.
        /// </summary>
        public readonly JavaVce SharedInstance = new JavaVce();

        public string getVersion() { return JavaAnalytics.SdkVersion; }
        public JavaVce getSharedInstance() { return SharedInstance; }
    }
}
