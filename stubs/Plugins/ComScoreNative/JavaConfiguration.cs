// Stand-in for the comScore Android SDK's configuration classes (com.comscore.Configuration, ClientConfiguration, PartnerConfiguration, PublisherConfiguration and their Builders): they keep what they are given.
using System;
using System.Collections.Generic;

namespace ComScore.Native
{
    // The values a client configuration and its builder share, with the SDK's defaults.
    public sealed class ClientSettings
    {
        public string LiveEndpointUrl = "https://sb.scorecardresearch.com/p2";
        public string OfflineFlushEndpointUrl = "https://udm.scorecardresearch.com/offline";
        public int LiveTransmissionMode;
        public int OfflineCacheMode;
        public Dictionary<string, string> PersistentLabels = new Dictionary<string, string>();
        public Dictionary<string, string> StartLabels = new Dictionary<string, string>();
        public List<string> LabelOrder = new List<string>();
        public string ApplicationName;
        public string ApplicationVersion;
        public int UsagePropertiesAutoUpdateMode;
        public int UsagePropertiesAutoUpdateInterval = 60;
        public int CacheMaxMeasurements = 2000;
        public int CacheMaxBatchFiles = 100;
        public int CacheMaxFlushesInARow = 10;
        public int CacheMinutesToRetry = 30;
        public int CacheMeasurementExpiry = 31;
        public int CacheFlushingInterval;
        public bool KeepAliveMeasurement = true;
        public bool SecureTransmission = true;
        public bool Vce = true;
        public bool HttpRedirectCaching = true;

        public ClientSettings Copy()
        {
            var copy = (ClientSettings)MemberwiseClone();
            copy.PersistentLabels = new Dictionary<string, string>(PersistentLabels);
            copy.StartLabels = new Dictionary<string, string>(StartLabels);
            copy.LabelOrder = new List<string>(LabelOrder);
            return copy;
        }
    }

    // com.comscore.ClientConfiguration
    public class JavaClientConfiguration
    {
        public readonly ClientSettings Settings;

        public JavaClientConfiguration(ClientSettings settings) { Settings = settings; }

        public string getLiveEndpointUrl() { return Settings.LiveEndpointUrl; }
        public string getOfflineFlushEndpointUrl() { return Settings.OfflineFlushEndpointUrl; }
        public int getLiveTransmissionMode() { return Settings.LiveTransmissionMode; }
        public int getOfflineCacheMode() { return Settings.OfflineCacheMode; }
        public JavaHashMap getPersistentLabels() { return JavaHashMap.From(Settings.PersistentLabels); }
        public void setPersistentLabels(JavaHashMap labels) { Settings.PersistentLabels = JavaHashMap.ToLabels(labels); }
        public JavaHashMap getStartLabels() { return JavaHashMap.From(Settings.StartLabels); }
        public JavaCollection getLabelOrder() { return JavaCollection.From(Settings.LabelOrder); }
        public string getApplicationName() { return Settings.ApplicationName; }
        public string getApplicationVersion() { return Settings.ApplicationVersion; }
        public int getUsagePropertiesAutoUpdateMode() { return Settings.UsagePropertiesAutoUpdateMode; }
        public int getUsagePropertiesAutoUpdateInterval() { return Settings.UsagePropertiesAutoUpdateInterval; }
        public int getCacheMaxMeasurements() { return Settings.CacheMaxMeasurements; }
        public int getCacheMaxBatchFiles() { return Settings.CacheMaxBatchFiles; }
        public int getCacheMaxFlushesInARow() { return Settings.CacheMaxFlushesInARow; }
        public int getCacheMinutesToRetry() { return Settings.CacheMinutesToRetry; }
        public int getCacheMeasurementExpiry() { return Settings.CacheMeasurementExpiry; }
        public int getCacheFlushingInterval() { return Settings.CacheFlushingInterval; }
        public bool isKeepAliveEnabled() { return Settings.KeepAliveMeasurement; }
        public bool isSecureTransmission() { return Settings.SecureTransmission; }
        public bool isVce() { return Settings.Vce; }
        public bool isHttpRedirectCaching() { return Settings.HttpRedirectCaching; }

        public void setPersistentLabel(string name, string value) { Settings.PersistentLabels[name] = value; }
        public string getPersistentLabel(string name) { return Get(Settings.PersistentLabels, name); }
        public void removePersistentLabel(string name) { Settings.PersistentLabels.Remove(name); }
        public void removeAllPersistentLabels() { Settings.PersistentLabels.Clear(); }
        public bool containsPersistentLabel(string name) { return Settings.PersistentLabels.ContainsKey(name); }
        public bool containsStartLabel(string name) { return Settings.StartLabels.ContainsKey(name); }

        internal static string Get(Dictionary<string, string> labels, string name)
        {
            string value;
            return labels.TryGetValue(name, out value) ? value : null;
        }
    }

    // com.comscore.PartnerConfiguration
    public sealed class JavaPartnerConfiguration : JavaClientConfiguration
    {
        readonly string partnerId;
        readonly string externalClientId;

        public JavaPartnerConfiguration(ClientSettings settings, string partnerId, string externalClientId) : base(settings)
        {
            this.partnerId = partnerId;
            this.externalClientId = externalClientId;
        }

        public string getPartnerId() { return partnerId; }
        public string getExternalClientId() { return externalClientId; }
    }

    // com.comscore.PublisherConfiguration
    public sealed class JavaPublisherConfiguration : JavaClientConfiguration
    {
        readonly string publisherId;
        readonly string publisherSecret;

        public JavaPublisherConfiguration(ClientSettings settings, string publisherId, string publisherSecret) : base(settings)
        {
            this.publisherId = publisherId;
            this.publisherSecret = publisherSecret;
        }

        public string getPublisherId() { return publisherId; }
        public string getPublisherSecret() { return publisherSecret; }

        // The SDK derives the publisher-specific device id from the publisher secret; here a stable hash of it stands in.
        public string getPublisherUniqueDeviceId()
        {
            if (publisherSecret == null) return null;
            uint hash = 2166136261;
            foreach (char c in publisherSecret + "|" + publisherId) hash = (hash ^ c) * 16777619;
            return hash.ToString("x8");
        }
    }

    // com.comscore.ClientConfiguration$Builder: every setter returns the builder.
    public abstract class JavaClientConfigurationBuilder
    {
        protected readonly ClientSettings settings = new ClientSettings();

        public JavaClientConfigurationBuilder liveEndpointUrl(string value) { settings.LiveEndpointUrl = value; return this; }
        public JavaClientConfigurationBuilder offlineFlushEndpointUrl(string value) { settings.OfflineFlushEndpointUrl = value; return this; }
        public JavaClientConfigurationBuilder liveTransmissionMode(int value) { settings.LiveTransmissionMode = value; return this; }
        public JavaClientConfigurationBuilder offlineCacheMode(int value) { settings.OfflineCacheMode = value; return this; }
        public JavaClientConfigurationBuilder persistentLabels(JavaHashMap value) { settings.PersistentLabels = JavaHashMap.ToLabels(value); return this; }
        public JavaClientConfigurationBuilder startLabels(JavaHashMap value) { settings.StartLabels = JavaHashMap.ToLabels(value); return this; }
        public JavaClientConfigurationBuilder labelOrder(IntPtr value) { settings.LabelOrder = JavaArrays.Take(value); return this; }
        public JavaClientConfigurationBuilder applicationName(string value) { settings.ApplicationName = value; return this; }
        public JavaClientConfigurationBuilder applicationVersion(string value) { settings.ApplicationVersion = value; return this; }
        public JavaClientConfigurationBuilder usagePropertiesAutoUpdateMode(int value) { settings.UsagePropertiesAutoUpdateMode = value; return this; }
        public JavaClientConfigurationBuilder usagePropertiesAutoUpdateInterval(int value) { settings.UsagePropertiesAutoUpdateInterval = value; return this; }
        public JavaClientConfigurationBuilder cacheMaxMeasurements(int value) { settings.CacheMaxMeasurements = value; return this; }
        public JavaClientConfigurationBuilder cacheMaxBatchFiles(int value) { settings.CacheMaxBatchFiles = value; return this; }
        public JavaClientConfigurationBuilder cacheMaxFlushesInARow(int value) { settings.CacheMaxFlushesInARow = value; return this; }
        public JavaClientConfigurationBuilder cacheMinutesToRetry(int value) { settings.CacheMinutesToRetry = value; return this; }
        public JavaClientConfigurationBuilder cacheMeasurementExpiry(int value) { settings.CacheMeasurementExpiry = value; return this; }
        public JavaClientConfigurationBuilder cacheFlushingInterval(int value) { settings.CacheFlushingInterval = value; return this; }
        public JavaClientConfigurationBuilder keepAliveMeasurement(bool value) { settings.KeepAliveMeasurement = value; return this; }
        public JavaClientConfigurationBuilder secureTransmission(bool value) { settings.SecureTransmission = value; return this; }
        public JavaClientConfigurationBuilder vce(bool value) { settings.Vce = value; return this; }
        public JavaClientConfigurationBuilder httpRedirectCaching(bool value) { settings.HttpRedirectCaching = value; return this; }
    }

    // com.comscore.PartnerConfiguration$Builder
    public sealed class JavaPartnerConfigurationBuilder : JavaClientConfigurationBuilder
    {
        string id;
        string externalId;

        public JavaPartnerConfigurationBuilder partnerId(string value) { id = value; return this; }
        public JavaPartnerConfigurationBuilder externalClientId(string value) { externalId = value; return this; }
        public JavaPartnerConfiguration build() { return new JavaPartnerConfiguration(settings.Copy(), id, externalId); }
    }

    // com.comscore.PublisherConfiguration$Builder
    public sealed class JavaPublisherConfigurationBuilder : JavaClientConfigurationBuilder
    {
        string id;
        string secret;

        public JavaPublisherConfigurationBuilder publisherId(string value) { id = value; return this; }
        public JavaPublisherConfigurationBuilder publisherSecret(string value) { secret = value; return this; }
        public JavaPublisherConfiguration build() { return new JavaPublisherConfiguration(settings.Copy(), id, secret); }
    }

    // com.comscore.Configuration: the SDK-wide configuration that Analytics.getConfiguration returns.
    public sealed class JavaConfiguration : JavaClientConfiguration
    {
        public bool Enabled = true;
        public readonly List<JavaClientConfiguration> Clients = new List<JavaClientConfiguration>();

        public JavaConfiguration() : base(new ClientSettings()) { }

        // Names this class answers where they differ from ClientConfiguration's.
        public int getCacheMaxFlushesInARows() { return Settings.CacheMaxFlushesInARow; }
        public string getOfflineFlushEndpointURL() { return Settings.OfflineFlushEndpointUrl; }
        public bool isKeepAliveMeasurement() { return Settings.KeepAliveMeasurement; }

        public void setLiveTransmissionMode(int mode) { Settings.LiveTransmissionMode = mode; }
        public void setOfflineCacheMode(int mode) { Settings.OfflineCacheMode = mode; }
        public void setLabelOrder(IntPtr labelOrder) { Settings.LabelOrder = JavaArrays.Take(labelOrder); }
        public void setApplicationName(string name) { Settings.ApplicationName = name; }
        public void setApplicationVersion(string version) { Settings.ApplicationVersion = version; }
        public void setKeepAliveMeasurement(bool enabled) { Settings.KeepAliveMeasurement = enabled; }
        public bool isEnabled() { return Enabled; }
        public void disable() { Enabled = false; }

        public void setStartLabel(string name, string value) { Settings.StartLabels[name] = value; }
        public string getStartLabel(string name) { return Get(Settings.StartLabels, name); }
        public void removeStartLabel(string name) { Settings.StartLabels.Remove(name); }
        public void removeAllStartLabels() { Settings.StartLabels.Clear(); }

        /// <summary>
        /// Only records the client; JavaAnalytics.Measure reads the SDK-wide persistent labels
        /// alone, so a client's own persistent and start labels never reach a Measurement, whereas
        /// the SDK measures for each added client.
        /// </summary>
        public void addClient(JavaClientConfiguration client) { Clients.Add(client); }
    }
}
