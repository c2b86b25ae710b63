// Stand-in for the comScore Android SDK's streaming tag (com.comscore.streaming.StreamingAnalytics, ReducedRequirementsStreamingAnalytics): keeps its settings, labels and the playback events it is told of.
using System.Collections.Generic;

namespace ComScore.Native
{
    // One streaming event: the method that reported it, its value (bitrate, track, media type...), position and labels.
    public sealed class StreamingEvent
    {
        public readonly string Name;
        public readonly object Value;
        public readonly long? Position;
        public readonly Dictionary<string, string> Labels;

        public StreamingEvent(string name, object value, long? position, Dictionary<string, string> labels)
        {
            Name = name;
            Value = value;
            Position = position;
            Labels = labels;
        }
    }

    // The playback session a StreamingAnalytics reports into.
    public sealed class JavaPlaybackSession
    {
        public readonly Dictionary<string, string> Labels;

        public JavaPlaybackSession(Dictionary<string, string> labels) { Labels = labels; }
    }

    // com.comscore.streaming.StreamingAnalytics
    public sealed class JavaStreamingAnalytics
    {
        public readonly object Configuration;
        public readonly List<JavaPlaybackSession> Sessions = new List<JavaPlaybackSession>();
        public readonly List<StreamingEvent> Events = new List<StreamingEvent>();
        public Dictionary<string, string> Labels = new Dictionary<string, string>();
        public Dictionary<string, string> HeartbeatIntervals = new Dictionary<string, string>();
        public bool PauseOnBufferingEnabled = true;
        public bool ThrottlingEnabled = true;
        public long ThrottlingDelay;
        public long PlaybackIntervalMergeTolerance;
        public long PauseOnBufferingInterval;
        public long KeepAliveInterval;
        public long LoadTimeOffset;
        public long DVRWindowLength;
        public long DVRWindowOffset;

        public JavaStreamingAnalytics(object configuration)
        {
            Configuration = configuration;
            Sessions.Add(new JavaPlaybackSession(new Dictionary<string, string>()));
        }

        public JavaPlaybackSession getPlaybackSession() { return Sessions[Sessions.Count - 1]; }
        public void createPlaybackSession() { Sessions.Add(new JavaPlaybackSession(new Dictionary<string, string>())); }
        public void createPlaybackSession(JavaHashMap labels) { Sessions.Add(new JavaPlaybackSession(JavaHashMap.ToLabels(labels))); }

        public bool isPauseOnBufferingEnabled() { return PauseOnBufferingEnabled; }
        public void setPauseOnBufferingEnabled(bool value) { PauseOnBufferingEnabled = value; }
        public bool isThrottlingEnabled() { return ThrottlingEnabled; }
        public void setThrottling(bool enabled) { ThrottlingEnabled = enabled; }
        public long getThrottlingDelay() { return ThrottlingDelay; }
        public void setThrottlingDelay(double delay) { ThrottlingDelay = (long)delay; }
        public long getPlaybackIntervalMergeTolerance() { return PlaybackIntervalMergeTolerance; }
        public void setPlaybackIntervalMergeTolerance(double value) { PlaybackIntervalMergeTolerance = (long)value; }
        public long getPauseOnBufferingInterval() { return PauseOnBufferingInterval; }
        public void setPauseOnBufferingInterval(double value) { PauseOnBufferingInterval = (long)value; }
        public long getKeepAliveInterval() { return KeepAliveInterval; }
        public void setKeepAliveInterval(double value) { KeepAliveInterval = (long)value; }
        public long getLoadTimeOffset() { return LoadTimeOffset; }
        public void setLoadTimeOffset(double value) { LoadTimeOffset = (long)value; }
        public void setDVRWindowLength(long value) { DVRWindowLength = value; }
        public void setDVRWindowOffset(long value) { DVRWindowOffset = value; }
        public JavaHashMap getHeartbeatIntervals() { return JavaHashMap.From(HeartbeatIntervals); }
        public void setHeartbeatIntervals(JavaHashMap value) { HeartbeatIntervals = JavaHashMap.ToLabels(value); }

        public void setLabels(JavaHashMap labels) { Labels = JavaHashMap.ToLabels(labels); }
        public void setLabel(string name, string value) { Labels[name] = value; }
        public string getLabel(string name) { return JavaClientConfiguration.Get(Labels, name); }
        public bool containsLabel(string name) { return Labels.ContainsKey(name); }

        // Forgets the events and sessions, keeping the settings and labels.
        public void reset()
        {
            Events.Clear();
            Sessions.Clear();
            Sessions.Add(new JavaPlaybackSession(new Dictionary<string, string>()));
        }

        public bool notifyPlay() { return Notify("notifyPlay", null, null, null); }
        public bool notifyPlay(long position) { return Notify("notifyPlay", null, position, null); }
        public bool notifyPlay(JavaHashMap labels) { return Notify("notifyPlay", null, null, labels); }
        public bool notifyPlay(long position, JavaHashMap labels) { return Notify("notifyPlay", null, position, labels); }
        public bool notifyPause() { return Notify("notifyPause", null, null, null); }
        public bool notifyPause(long position) { return Notify("notifyPause", null, position, null); }
        public bool notifyPause(JavaHashMap labels) { return Notify("notifyPause", null, null, labels); }
        public bool notifyPause(long position, JavaHashMap labels) { return Notify("notifyPause", null, position, labels); }
        public bool notifyEnd() { return Notify("notifyEnd", null, null, null); }
        public bool notifyEnd(long position) { return Notify("notifyEnd", null, position, null); }
        public bool notifyEnd(JavaHashMap labels) { return Notify("notifyEnd", null, null, labels); }
        public bool notifyEnd(long position, JavaHashMap labels) { return Notify("notifyEnd", null, position, labels); }
        public bool notifyBufferStart() { return Notify("notifyBufferStart", null, null, null); }
        public bool notifyBufferStart(long position) { return Notify("notifyBufferStart", null, position, null); }
        public bool notifyBufferStart(JavaHashMap labels) { return Notify("notifyBufferStart", null, null, labels); }
        public bool notifyBufferStart(long position, JavaHashMap labels) { return Notify("notifyBufferStart", null, position, labels); }
        public bool notifyBufferStop() { return Notify("notifyBufferStop", null, null, null); }
        public bool notifyBufferStop(long position) { return Notify("notifyBufferStop", null, position, null); }
        public bool notifyBufferStop(JavaHashMap labels) { return Notify("notifyBufferStop", null, null, labels); }
        public bool notifyBufferStop(long position, JavaHashMap labels) { return Notify("notifyBufferStop", null, position, labels); }
        public bool notifyLoad() { return Notify("notifyLoad", null, null, null); }
        public bool notifyLoad(long position) { return Notify("notifyLoad", null, position, null); }
        public bool notifyLoad(JavaHashMap labels) { return Notify("notifyLoad", null, null, labels); }
        public bool notifyLoad(long position, JavaHashMap labels) { return Notify("notifyLoad", null, position, labels); }
        public bool notifyEngage() { return Notify("notifyEngage", null, null, null); }
        public bool notifyEngage(long position) { return Notify("notifyEngage", null, position, null); }
        public bool notifyEngage(JavaHashMap labels) { return Notify("notifyEngage", null, null, labels); }
        public bool notifyEngage(long position, JavaHashMap labels) { return Notify("notifyEngage", null, position, labels); }
        public bool notifySeek() { return Notify("notifySeek", null, null, null); }
        public bool notifySeek(long position) { return Notify("notifySeek", null, position, null); }
        public bool notifySeek(JavaHashMap labels) { return Notify("notifySeek", null, null, labels); }
        public bool notifySeek(long position, JavaHashMap labels) { return Notify("notifySeek", null, position, labels); }
        public bool notifySkipAd() { return Notify("notifySkipAd", null, null, null); }
        public bool notifySkipAd(long position) { return Notify("notifySkipAd", null, position, null); }
        public bool notifySkipAd(JavaHashMap labels) { return Notify("notifySkipAd", null, null, labels); }
        public bool notifySkipAd(long position, JavaHashMap labels) { return Notify("notifySkipAd", null, position, labels); }
        public bool notifyCallToAction() { return Notify("notifyCallToAction", null, null, null); }
        public bool notifyCallToAction(long position) { return Notify("notifyCallToAction", null, position, null); }
        public bool notifyCallToAction(JavaHashMap labels) { return Notify("notifyCallToAction", null, null, labels); }
        public bool notifyCallToAction(long position, JavaHashMap labels) { return Notify("notifyCallToAction", null, position, labels); }
        public bool notifyError() { return Notify("notifyError", null, null, null); }
        public bool notifyError(long position) { return Notify("notifyError", null, position, null); }
        public bool notifyError(JavaHashMap labels) { return Notify("notifyError", null, null, labels); }
        public bool notifyError(long position, JavaHashMap labels) { return Notify("notifyError", null, position, labels); }
        public bool notifyTransferPlayback() { return Notify("notifyTransferPlayback", null, null, null); }
        public bool notifyTransferPlayback(long position) { return Notify("notifyTransferPlayback", null, position, null); }
        public bool notifyTransferPlayback(JavaHashMap labels) { return Notify("notifyTransferPlayback", null, null, labels); }
        public bool notifyTransferPlayback(long position, JavaHashMap labels) { return Notify("notifyTransferPlayback", null, position, labels); }
        public bool notifyDRMFail() { return Notify("notifyDRMFail", null, null, null); }
        public bool notifyDRMFail(long position) { return Notify("notifyDRMFail", null, position, null); }
        public bool notifyDRMFail(JavaHashMap labels) { return Notify("notifyDRMFail", null, null, labels); }
        public bool notifyDRMFail(long position, JavaHashMap labels) { return Notify("notifyDRMFail", null, position, labels); }
        public bool notifyDRMApprove() { return Notify("notifyDRMApprove", null, null, null); }
        public bool notifyDRMApprove(long position) { return Notify("notifyDRMApprove", null, position, null); }
        public bool notifyDRMApprove(JavaHashMap labels) { return Notify("notifyDRMApprove", null, null, labels); }
        public bool notifyDRMApprove(long position, JavaHashMap labels) { return Notify("notifyDRMApprove", null, position, labels); }
        public bool notifyDRMDeny() { return Notify("notifyDRMDeny", null, null, null); }
        public bool notifyDRMDeny(long position) { return Notify("notifyDRMDeny", null, position, null); }
        public bool notifyDRMDeny(JavaHashMap labels) { return Notify("notifyDRMDeny", null, null, labels); }
        public bool notifyDRMDeny(long position, JavaHashMap labels) { return Notify("notifyDRMDeny", null, position, labels); }
        public bool notifyCustomEvent() { return Notify("notifyCustomEvent", null, null, null); }
        public bool notifyCustomEvent(long position) { return Notify("notifyCustomEvent", null, position, null); }
        public bool notifyCustomEvent(JavaHashMap labels) { return Notify("notifyCustomEvent", null, null, labels); }
        public bool notifyCustomEvent(long position, JavaHashMap labels) { return Notify("notifyCustomEvent", null, position, labels); }
        public bool notifyChangeBitrate(int value) { return Notify("notifyChangeBitrate", value, null, null); }
        public bool notifyChangeBitrate(int value, long position) { return Notify("notifyChangeBitrate", value, position, null); }
        public bool notifyChangeBitrate(int value, JavaHashMap labels) { return Notify("notifyChangeBitrate", value, null, labels); }
        public bool notifyChangeBitrate(int value, long position, JavaHashMap labels) { return Notify("notifyChangeBitrate", value, position, labels); }
        public bool notifyChangePlaybackRate(int value) { return Notify("notifyChangePlaybackRate", value, null, null); }
        public bool notifyChangePlaybackRate(int value, long position) { return Notify("notifyChangePlaybackRate", value, position, null); }
        public bool notifyChangePlaybackRate(int value, JavaHashMap labels) { return Notify("notifyChangePlaybackRate", value, null, labels); }
        public bool notifyChangePlaybackRate(int value, long position, JavaHashMap labels) { return Notify("notifyChangePlaybackRate", value, position, labels); }
        public bool notifyChangeVolume(int value) { return Notify("notifyChangeVolume", value, null, null); }
        public bool notifyChangeVolume(int value, long position) { return Notify("notifyChangeVolume", value, position, null); }
        public bool notifyChangeVolume(int value, JavaHashMap labels) { return Notify("notifyChangeVolume", value, null, labels); }
        public bool notifyChangeVolume(int value, long position, JavaHashMap labels) { return Notify("notifyChangeVolume", value, position, labels); }
        public bool notifyChangeWindowState(string value) { return Notify("notifyChangeWindowState", value, null, null); }
        public bool notifyChangeWindowState(string value, long position) { return Notify("notifyChangeWindowState", value, position, null); }
        public bool notifyChangeWindowState(string value, JavaHashMap labels) { return Notify("notifyChangeWindowState", value, null, labels); }
        public bool notifyChangeWindowState(string value, long position, JavaHashMap labels) { return Notify("notifyChangeWindowState", value, position, labels); }
        public bool notifyChangeAudioTrack(string value) { return Notify("notifyChangeAudioTrack", value, null, null); }
        public bool notifyChangeAudioTrack(string value, long position) { return Notify("notifyChangeAudioTrack", value, position, null); }
        public bool notifyChangeAudioTrack(string value, JavaHashMap labels) { return Notify("notifyChangeAudioTrack", value, null, labels); }
        public bool notifyChangeAudioTrack(string value, long position, JavaHashMap labels) { return Notify("notifyChangeAudioTrack", value, position, labels); }
        public bool notifyChangeVideoTrack(string value) { return Notify("notifyChangeVideoTrack", value, null, null); }
        public bool notifyChangeVideoTrack(string value, long position) { return Notify("notifyChangeVideoTrack", value, position, null); }
        public bool notifyChangeVideoTrack(string value, JavaHashMap labels) { return Notify("notifyChangeVideoTrack", value, null, labels); }
        public bool notifyChangeVideoTrack(string value, long position, JavaHashMap labels) { return Notify("notifyChangeVideoTrack", value, position, labels); }
        public bool notifyChangeSubtitleTrack(string value) { return Notify("notifyChangeSubtitleTrack", value, null, null); }
        public bool notifyChangeSubtitleTrack(string value, long position) { return Notify("notifyChangeSubtitleTrack", value, position, null); }
        public bool notifyChangeSubtitleTrack(string value, JavaHashMap labels) { return Notify("notifyChangeSubtitleTrack", value, null, labels); }
        public bool notifyChangeSubtitleTrack(string value, long position, JavaHashMap labels) { return Notify("notifyChangeSubtitleTrack", value, position, labels); }
        public bool notifyChangeCDN(string value) { return Notify("notifyChangeCDN", value, null, null); }
        public bool notifyChangeCDN(string value, long position) { return Notify("notifyChangeCDN", value, position, null); }
        public bool notifyChangeCDN(string value, JavaHashMap labels) { return Notify("notifyChangeCDN", value, null, labels); }
        public bool notifyChangeCDN(string value, long position, JavaHashMap labels) { return Notify("notifyChangeCDN", value, position, labels); }

        bool Notify(string name, object value, long? position, JavaHashMap labels)
        {
            // Only stores the call, with a copy of its labels, and always returns true; nothing is
            // sent, whereas the comScore SDK turns each notification into streaming measurements
            // for its servers.
            Events.Add(new StreamingEvent(name, value, position, labels == null ? null : JavaHashMap.ToLabels(labels)));
            return true;
        }
    }

    // Answers the static methods of com.comscore.streaming.StreamingAnalytics: the labels of the newest instance.
    public sealed class JavaStreamingAnalyticsClass
    {
        public readonly List<JavaStreamingAnalytics> Instances = new List<JavaStreamingAnalytics>();

        public JavaHashMap getLabels()
        {
            return Instances.Count == 0 ? new JavaHashMap() : JavaHashMap.From(Instances[Instances.Count - 1].Labels);
        }
    }

    // com.comscore.streaming.ReducedRequirementsStreamingAnalytics: the value of each event is the media type.
    public sealed class JavaReducedRequirementsStreamingAnalytics
    {
        public readonly List<StreamingEvent> Events = new List<StreamingEvent>();

        public void playVideoAdvertisement(JavaHashMap metadata, int mediaType) { Play("playVideoAdvertisement", metadata, mediaType); }
        public void playAudioAdvertisement(JavaHashMap metadata, int mediaType) { Play("playAudioAdvertisement", metadata, mediaType); }
        public void playVideoContentPart(JavaHashMap metadata, int mediaType) { Play("playVideoContentPart", metadata, mediaType); }
        public void playAudioContentPart(JavaHashMap metadata, int mediaType) { Play("playAudioContentPart", metadata, mediaType); }
        public void stop() { Events.Add(new StreamingEvent("stop", null, null, null)); }

        void Play(string name, JavaHashMap metadata, int mediaType)
        {
            // Only stores the call, with the media type as its value and the metadata copied into
            // its labels; nothing is measured or sent, unlike the comScore SDK, which starts
            // measuring the ad or content part.
            Events.Add(new StreamingEvent(name, mediaType, null, JavaHashMap.ToLabels(metadata)));
        }
    }
}
