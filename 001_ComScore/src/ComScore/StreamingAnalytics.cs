/*
 * Wraps one Java streaming-analytics object so Unity code on Android can drive it from C#. Most
 * public members call a private helper that takes a uuid argument, and that helper forwards the
 * call by name through AndroidJavaObject to the Java peer created in the constructor. Dictionaries
 * go to Java through Util.Marshall and come back through Util.ToDictionary. A constructor must run
 * first, because every helper except the labels reader dereferences the instance field it sets; it
 * also builds the PlaybackSession wrapper once. A static, lazily created AndroidJavaClass for the
 * same Java class name serves the one static call, which reads labels.
 */
namespace ComScore
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Each C# instance owns its own Java peer. The only C# state is that peer, the session wrapper
    /// and the identifier string, so every setting read through a property comes live from Java,
    /// not from a C# copy.
    /// </summary>
    public class StreamingAnalytics
    {
        /// <summary>
        /// Fully qualified Java class name shared by both constructors and the static JavaClass
        /// accessor. Unity resolves it at run time, so a wrong or renamed class shows up only when
        /// one of those paths first runs, not at build time.
        /// </summary>
        private static String className = "com.comscore.streaming.StreamingAnalytics";
        /// <summary>
        /// The Java peer that nearly every helper calls. A constructor assigns it, and only the
        /// finalizer sets it back to null, so any member called after construction finds it set.
        /// </summary>
        private AndroidJavaObject instance;
        /// <summary>
        /// Backing field for JavaClass. It stays null until the first static call needs it and is
        /// then shared by all instances, because it is static.
        /// </summary>
        private static AndroidJavaClass javaClass;
        /// <summary>
        /// Wrapper around the Java session object fetched right after the peer is created. The
        /// PlaybackSession property exposes it read-only, and nothing else in the class reassigns
        /// it.
        /// </summary>
        private PlaybackSession _playbackSession;

        /// <summary>
        /// Backing field of UUID; the public members read it through that property and hand it to
        /// each private helper as the uuid argument.
        /// </summary>
        private string _UUID = String.Empty;

        /// <summary>
        /// Lazily created handle to the Java class itself, used for static Java calls rather than
        /// calls on the peer.
        /// </summary>
        private static AndroidJavaClass JavaClass
        {
            get
            {
                if (javaClass == null) {
                    // The null check above makes this run once, on the first read;
                    // AndroidJavaClass loads the Java class named by className, and an unknown
                    // name surfaces as an exception at this point rather than at startup.
                    javaClass = new AndroidJavaClass (className);
                }
                return javaClass;
            }
        }

        /// <summary>
        /// Parameterless constructor. It creates the peer first and then asks that peer for its
        /// session; the order matters because getPlaybackSession can only be called once instance
        /// is set.
        /// </summary>
        public StreamingAnalytics ()
        {
            // With only a class name, AndroidJavaObject invokes the Java class's no-argument
            // constructor.
            this.instance = new AndroidJavaObject (className);
            // Call<AndroidJavaObject> returns the Java session as a new C# handle. PlaybackSession
            // is built around it once, so later reads of the PlaybackSession property return this
            // same wrapper instead of asking Java again.
            this._playbackSession = new PlaybackSession (this.instance.Call<AndroidJavaObject> ("getPlaybackSession"));
        }

        /// <summary>
        /// Configured constructor. All setup is in CreateWithConfiguration, so the object ends in
        /// the same state as with the parameterless constructor, except that the peer is built from
        /// the configuration's Java object.
        /// </summary>
        public StreamingAnalytics (StreamingConfiguration configuration)
        {
            this.CreateWithConfiguration (configuration);
        }

        /// <summary>
        /// Both constructors wire PlaybackSession the same way. The parameterless one wraps the
        /// Java object returned by getPlaybackSession. This one wraps that same session object
        /// as well.
        /// </summary>
        void CreateWithConfiguration (StreamingConfiguration configuration)
        {
            // configuration.JavaInstance is the single Java constructor argument, and Unity picks
            // the Java constructor from that argument's runtime type. A null configuration throws
            // NullReferenceException here, before any Java object exists, leaving both fields
            // unset.
            this.instance = new AndroidJavaObject (className, configuration.JavaInstance);
            // Fetched only after the peer above exists, in the same order as the parameterless
            // constructor.
            this._playbackSession = new PlaybackSession (this.instance.Call<AndroidJavaObject> ("getPlaybackSession"));
        }

        /// <summary>
        /// Finalizer, run by the garbage collector. It only clears the two references and makes no
        /// Java call.
        /// </summary>
        ~StreamingAnalytics ()
        {
            this._playbackSession = null;
            this.instance = null;
        }

        /// <summary>
        /// Call&lt;bool&gt; with no arguments makes Unity look the method up by the JNI signature
        /// ()Z, so the Java method must take nothing and return boolean.
        /// </summary>
        bool _SCORStreamAnalytics_GetPauseOnBufferingEnabled (String uuid)
        {
            return this.instance.Call<bool> ("isPauseOnBufferingEnabled");
        }

        /// <summary>
        /// The bool travels in Call's params array as a Java boolean, so the lookup is
        /// setPauseOnBufferingEnabled with signature (Z)V; the untyped Call expects a void Java
        /// method.
        /// </summary>
        void _SCORStreamAnalytics_SetPauseOnBufferingEnabled (String uuid, bool value)
        {
            this.instance.Call ("setPauseOnBufferingEnabled", value);
        }

        /// <summary>
        /// The read side of ThrottlingEnabled. It queries isThrottlingEnabled on the peer each
        /// time, with no caching on the C# side.
        /// </summary>
        bool _SCORStreamAnalytics_GetThrottlingEnabled (String uuid)
        {
            return this.instance.Call<bool> ("isThrottlingEnabled");
        }

        /// <summary>
        /// Writes through the Java method named setThrottling with one boolean argument. The reader
        /// and writer use different Java names, so a rename on the Java side touches only the
        /// matching string here.
        /// </summary>
        void _SCORStreamAnalytics_SetThrottlingEnabled (String uuid, bool value)
        {
            this.instance.Call ("setThrottling", value);
        }

        /// <summary>
        /// Because of Call&lt;long&gt;, Unity looks up ()J; the result goes straight back to the
        /// PlaybackIntervalMergeTolerance getter.
        /// </summary>
        long _SCORStreamAnalytics_GetPlaybackIntervalMergeTolerance (String uuid)
        {
            return this.instance.Call<long> ("getPlaybackIntervalMergeTolerance");
        }

        /// <summary>
        /// This takes a double although the matching property is long. The property setter's long
        /// widens implicitly, so 500 becomes 500.0, and Unity then looks up
        /// setPlaybackIntervalMergeTolerance with signature (D)V.
        /// </summary>
        void _SCORStreamAnalytics_SetPlaybackIntervalMergeTolerance (String uuid, double value)
        {
            this.instance.Call ("setPlaybackIntervalMergeTolerance", value);
        }

        /// <summary>
        /// The throttling delay is read from Java as a long.
        /// </summary>
        long _SCORStreamAnalytics_GetThrottlingDelay (String uuid)
        {
            // Each read is a separate JNI call, so a value changed on the Java side shows up on
            // the next read.
            return this.instance.Call<long> ("getThrottlingDelay");
        }

        /// <summary>
        /// The throttling delay is sent to Java as a double, like the other interval setters.
        /// </summary>
        void _SCORStreamAnalytics_SetThrottlingDelay (String uuid, double value)
        {
            // Round trip example: setting ThrottlingDelay to 10000 reaches this method as 10000.0
            // and goes out as a Java double, while the getter above asks Java for a long.
            this.instance.Call ("setThrottlingDelay", value);
        }

        long _SCORStreamAnalytics_GetPauseOnBufferingInterval (String uuid)
        {
            // Same long-read pattern as the other interval getters; the PauseOnBufferingInterval
            // property is its caller.
            return this.instance.Call<long> ("getPauseOnBufferingInterval");
        }

        void _SCORStreamAnalytics_SetPauseOnBufferingInterval (String uuid, double value)
        {
            // The long-to-double widening has already happened in the property setter, so this
            // method only forwards the double with signature (D)V.
            this.instance.Call ("setPauseOnBufferingInterval", value);
        }

        long _SCORStreamAnalytics_GetKeepAliveInterval (String uuid)
        {
            // Queried live from the peer on every read of KeepAliveInterval.
            return this.instance.Call<long> ("getKeepAliveInterval");
        }

        void _SCORStreamAnalytics_SetKeepAliveInterval (String uuid, double value)
        {
            // The parameter type here fixes the Java argument type, so the method sought is
            // setKeepAliveInterval taking double, not long.
            this.instance.Call ("setKeepAliveInterval", value);
        }

        long _SCORStreamAnalytics_GetLoadTimeOffset (String uuid)
        {
            // The Java long comes back unchanged to the LoadTimeOffset getter.
            return this.instance.Call<long> ("getLoadTimeOffset");
        }

        void _SCORStreamAnalytics_SetLoadTimeOffset (String uuid, double value)
        {
            // Sent as a Java double, like the interval setters above and unlike the two DVR window
            // setters, which send long.
            this.instance.Call ("setLoadTimeOffset", value);
        }

        void _SCORStreamAnalytics_Reset (String uuid)
        {
            // The untyped Call runs the Java reset with signature ()V. The C# fields, including
            // the cached PlaybackSession wrapper, are not touched here.
            this.instance.Call ("reset");
        }

        String _SCORStreamAnalytics_CreatePlaybackSessionWithLabels (String uuid, AndroidJavaObject labels)
        {
            // The marshalled label object is the single argument to createPlaybackSession on the
            // peer, so Unity chooses the Java overload from that object's class.
            this.instance.Call ("createPlaybackSession", labels);
            return String.Empty;
        }

        String _SCORStreamAnalytics_CreatePlaybackSession (String uuid)
        {
            // No-argument form of the same Java call, signature ()V.
            this.instance.Call ("createPlaybackSession");
            return String.Empty;
        }

        void _SCORStreamAnalytics_SetDVRWindowLength (String uuid, long value)
        {
            // A C# long maps to a Java long, so the lookup is setDVRWindowLength with signature
            // (J)V; a length of 3600000 is passed unchanged.
            this.instance.Call ("setDVRWindowLength", value);
        }

        void _SCORStreamAnalytics_SetDVRWindowOffset (String uuid, long value)
        {
            // Same as the length setter, for the offset; both go out as Java longs.
            this.instance.Call ("setDVRWindowOffset", value);
        }

        AndroidJavaObject _SCORStreamAnalytics_GetLabels (String uuid)
        {
            // This is the only helper that uses the static JavaClass instead of the peer, so it
            // reaches a static Java getLabels. The first call here is also what creates the cached
            // AndroidJavaClass.
            return JavaClass.CallStatic<AndroidJavaObject> ("getLabels");
        }

        void _SCORStreamAnalytics_SetLabels (String uuid, AndroidJavaObject labels)
        {

            // The Labels setter has already marshalled the dictionary, so this sends one object
            // argument to setLabels.
            this.instance.Call ("setLabels", labels);
        }

        bool _SCORStreamAnalytics_NotifyPlayWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // Unity builds the Java signature from the runtime argument types in order: long
            // first, then the labels object's class, with a boolean return. The Java method must
            // therefore take position before labels.
            return this.instance.Call<bool> ("notifyPlay", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyPlayWithLabels(String uuid, AndroidJavaObject labels)
        {
            // Labels-only overload. The Java method is matched by the labels object's class alone.
            return this.instance.Call<bool> ("notifyPlay", labels);        
        }

        bool _SCORStreamAnalytics_NotifyPlayWithPosition(String uuid, long position)
        {
            // Position-only form. A C# long maps to a Java long, so a position of 15000 is passed
            // as-is with signature (J)Z.
            return this.instance.Call<bool> ("notifyPlay", position);        
        }

        bool _SCORStreamAnalytics_NotifyPlay(String uuid)
        {
            // No-argument form, looked up as ()Z.
            return this.instance.Call<bool> ("notifyPlay");        
        }

        bool _SCORStreamAnalytics_NotifyPauseWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The pause helpers mirror the play helpers argument for argument; only the Java name
            // notifyPause differs.
            return this.instance.Call<bool> ("notifyPause", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyPauseWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyPause", labels);        
        }

        bool _SCORStreamAnalytics_NotifyPauseWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyPause", position);        
        }

        bool _SCORStreamAnalytics_NotifyPause(String uuid)
        {
            return this.instance.Call<bool> ("notifyPause");        
        }

        bool _SCORStreamAnalytics_NotifyEndWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // Each end variant passes its arguments to notifyEnd in parameter order, position
            // before labels, like the play and pause families.
            return this.instance.Call<bool> ("notifyEnd", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyEndWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyEnd", position);        
        }

        bool _SCORStreamAnalytics_NotifyEndWithLabels(String uuid, AndroidJavaObject labels)
        {
            // Labels-only end notification; the boolean Java returns is handed back to the public
            // NotifyEnd overload.
            return this.instance.Call<bool> ("notifyEnd", labels);        
        }

        bool _SCORStreamAnalytics_NotifyEnd(String uuid)
        {
            return this.instance.Call<bool> ("notifyEnd");        
        }

        bool _SCORStreamAnalytics_NotifyBufferStartWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // Buffer-start notifications follow the same four-shape pattern. Java's boolean result
            // comes back here and is then dropped by the void public wrapper.
            return this.instance.Call<bool> ("notifyBufferStart", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyBufferStartWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyBufferStart", labels);        
        }

        bool _SCORStreamAnalytics_NotifyBufferStartWithPosition(String uuid, long position)
        {
            // Position goes out as a Java long, for example 90000 with signature (J)Z.
            return this.instance.Call<bool> ("notifyBufferStart", position);        
        }

        bool _SCORStreamAnalytics_NotifyBufferStart(String uuid)
        {
            return this.instance.Call<bool> ("notifyBufferStart");        
        }

        /// <summary>
        /// The Java method name used by all four buffer-stop variants is "notifyBufferStop".
        /// Keep the four consistent if it changes.
        /// </summary>
        bool _SCORStreamAnalytics_NotifyBufferStopWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            return this.instance.Call<bool> ("notifyBufferStop", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyBufferStopWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyBufferStop", labels);        
        }

        bool _SCORStreamAnalytics_NotifyBufferStopWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyBufferStop", position);        
        }

        bool _SCORStreamAnalytics_NotifyBufferStop(String uuid)
        {
            return this.instance.Call<bool> ("notifyBufferStop");        
        }

        bool _SCORStreamAnalytics_NotifyLoadWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The load variants forward to notifyLoad. As with every Java call in this class, an
            // exception thrown in Java surfaces in C# as an exception, not as a false return.
            return this.instance.Call<bool> ("notifyLoad", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyLoadWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyLoad", position);        
        }

        bool _SCORStreamAnalytics_NotifyLoadWithLabels(String uuid, AndroidJavaObject labels)
        {
            // Labels-only load notification; the marshalled object is the sole Java argument.
            return this.instance.Call<bool> ("notifyLoad", labels);        
        }

        bool _SCORStreamAnalytics_NotifyLoad(String uuid)
        {
            return this.instance.Call<bool> ("notifyLoad");        
        }

        bool _SCORStreamAnalytics_NotifyEngageWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The engage helpers use notifyEngage with the same position-then-labels ordering.
            return this.instance.Call<bool> ("notifyEngage", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyEngageWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyEngage", position);        
        }

        bool _SCORStreamAnalytics_NotifyEngageWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyEngage", labels);        
        }

        bool _SCORStreamAnalytics_NotifyEngage(String uuid)
        {
            return this.instance.Call<bool> ("notifyEngage");        
        }

        bool _SCORStreamAnalytics_NotifySeekStartWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The SeekStart helpers call the Java method notifySeek, not a name ending in Start.
            // If either side is renamed, this string is where the two names are tied together.
            return this.instance.Call<bool> ("notifySeek", position, labels);
        }

        bool _SCORStreamAnalytics_NotifySeekStartWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifySeek", position);        
        }

        bool _SCORStreamAnalytics_NotifySeekStartWithLabels(String uuid, AndroidJavaObject labels)
        {
            // Labels-only seek, matched by the labels object's class.
            return this.instance.Call<bool> ("notifySeek", labels);        
        }

        bool _SCORStreamAnalytics_NotifySeekStart(String uuid)
        {
            return this.instance.Call<bool> ("notifySeek");        
        }

        bool _SCORStreamAnalytics_NotifySkipAdWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The skip-ad helpers call notifySkipAd with the same four argument shapes.
            return this.instance.Call<bool> ("notifySkipAd", position, labels);
        }

        bool _SCORStreamAnalytics_NotifySkipAdWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifySkipAd", position);        
        }

        bool _SCORStreamAnalytics_NotifySkipAdWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifySkipAd", labels);        
        }

        bool _SCORStreamAnalytics_NotifySkipAd(String uuid)
        {
            return this.instance.Call<bool> ("notifySkipAd");        
        }

        bool _SCORStreamAnalytics_NotifyCallToActionPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The call-to-action helpers forward to notifyCallToAction, position first when both
            // arguments are given.
            return this.instance.Call<bool> ("notifyCallToAction", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyCallToActionWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyCallToAction", position);        
        }

        bool _SCORStreamAnalytics_NotifyCallToActionWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyCallToAction", labels);        
        }

        bool _SCORStreamAnalytics_NotifyCallToAction(String uuid)
        {
            return this.instance.Call<bool> ("notifyCallToAction");        
        }

        bool _SCORStreamAnalytics_NotifyErrorPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // notifyError is called with position then labels. No C# check runs before the call,
            // so a Java-side failure shows up only as an exception.
            return this.instance.Call<bool> ("notifyError", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyErrorWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyError", position);        
        }

        bool _SCORStreamAnalytics_NotifyErrorWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyError", labels);        
        }

        bool _SCORStreamAnalytics_NotifyError(String uuid)
        {
            return this.instance.Call<bool> ("notifyError");        
        }

        bool _SCORStreamAnalytics_NotifyTransferPlaybackPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // The transfer-playback variants forward to notifyTransferPlayback with the same
            // argument shapes as the other events.
            return this.instance.Call<bool> ("notifyTransferPlayback", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyTransferPlaybackWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyTransferPlayback", position);        
        }

        bool _SCORStreamAnalytics_NotifyTransferPlaybackWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyTransferPlayback", labels);        
        }

        bool _SCORStreamAnalytics_NotifyTransferPlayback(String uuid)
        {
            return this.instance.Call<bool> ("notifyTransferPlayback");        
        }

        bool _SCORStreamAnalytics_NotifyDRMFailPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // DRM failure variants call notifyDRMFail; the position, when given, is a Java long.
            return this.instance.Call<bool> ("notifyDRMFail", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyDRMFailWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyDRMFail", position);        
        }

        bool _SCORStreamAnalytics_NotifyDRMFailWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyDRMFail", labels);        
        }

        bool _SCORStreamAnalytics_NotifyDRMFail(String uuid)
        {
            return this.instance.Call<bool> ("notifyDRMFail");        
        }

        bool _SCORStreamAnalytics_NotifyDRMApprovePositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // DRM approval variants call notifyDRMApprove with the standard four shapes.
            return this.instance.Call<bool> ("notifyDRMApprove", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyDRMApproveWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyDRMApprove", position);        
        }

        bool _SCORStreamAnalytics_NotifyDRMApproveWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyDRMApprove", labels);        
        }

        bool _SCORStreamAnalytics_NotifyDRMApprove(String uuid)
        {
            return this.instance.Call<bool> ("notifyDRMApprove");        
        }

        bool _SCORStreamAnalytics_NotifyDRMDenyPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // DRM denial variants call notifyDRMDeny with the standard four shapes.
            return this.instance.Call<bool> ("notifyDRMDeny", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyDRMDenyWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyDRMDeny", position);        
        }

        bool _SCORStreamAnalytics_NotifyDRMDenyWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyDRMDeny", labels);        
        }

        bool _SCORStreamAnalytics_NotifyDRMDeny(String uuid)
        {
            return this.instance.Call<bool> ("notifyDRMDeny");        
        }

        bool _SCORStreamAnalytics_NotifyChangeBitrateWithLabelsWithPosition(String uuid, int newBitrate, long position, AndroidJavaObject labels) 
        {
            // The bitrate is a C# int, so Java receives an int. With newBitrate 2500000 and
            // position 60000, the lookup is notifyChangeBitrate taking int, long and the labels
            // object, returning boolean.
            return this.instance.Call<bool> ("notifyChangeBitrate", newBitrate, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeBitrateWithPosition(String uuid, int newBitrate, long position)
        {
            // Signature (IJ)Z: the int bitrate, then the long position.
            return this.instance.Call<bool> ("notifyChangeBitrate", newBitrate, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeBitrateWithLabels(String uuid, int newBitrate, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangeBitrate", newBitrate, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeBitrate(String uuid, int newBitrate)
        {
            return this.instance.Call<bool> ("notifyChangeBitrate", newBitrate);        
        }

        bool _SCORStreamAnalytics_NotifyChangePlaybackRatePositionWithLabels(String uuid, int newPlaybackRate, long position, AndroidJavaObject labels) 
        {
            // The playback rate is an int, so only whole numbers can pass through this path. The
            // Java method must take int as its first parameter.
            return this.instance.Call<bool> ("notifyChangePlaybackRate", newPlaybackRate, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangePlaybackRateWithPosition(String uuid, int newPlaybackRate, long position)
        {
            // Argument order is the rate, then the position, giving (IJ)Z.
            return this.instance.Call<bool> ("notifyChangePlaybackRate", newPlaybackRate, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangePlaybackRateWithLabels(String uuid, int newPlaybackRate, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangePlaybackRate", newPlaybackRate, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangePlaybackRate(String uuid, int newPlaybackRate)
        {
            return this.instance.Call<bool> ("notifyChangePlaybackRate", newPlaybackRate);        
        }

        bool _SCORStreamAnalytics_NotifyChangeVolumePositionWithLabels(String uuid, int newVolume, long position, AndroidJavaObject labels) 
        {
            // The volume is an int and comes first, before the position and labels.
            return this.instance.Call<bool> ("notifyChangeVolume", newVolume, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeVolumeWithPosition(String uuid, int newVolume, long position)
        {
            // Two arguments, int then long, for example 80 and 12000.
            return this.instance.Call<bool> ("notifyChangeVolume", newVolume, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeVolumeWithLabels(String uuid, int newVolume, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangeVolume", newVolume, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeVolume(String uuid, int newVolume)
        {
            return this.instance.Call<bool> ("notifyChangeVolume", newVolume);        
        }

        bool _SCORStreamAnalytics_NotifyChangeWindowStateWithPositionWithLabels(String uuid, String newState, long position, AndroidJavaObject labels) 
        {
            // newState goes to Java as java.lang.String in first place, ahead of the long position
            // and the labels object.
            return this.instance.Call<bool> ("notifyChangeWindowState", newState, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeWindowStateWithPosition(String uuid, String newState, long position)
        {
            return this.instance.Call<bool> ("notifyChangeWindowState", newState, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeWindowStateWithLabels(String uuid, String newState, AndroidJavaObject labels)
        {
            // String then labels object, with no position.
            return this.instance.Call<bool> ("notifyChangeWindowState", newState, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeWindowState(String uuid, String newState)
        {
            return this.instance.Call<bool> ("notifyChangeWindowState", newState);        
        }

        bool _SCORStreamAnalytics_NotifyChangeAudioTrackWithPositionWithLabels(String uuid, String newAudioTrack, long position, AndroidJavaObject labels) 
        {
            // The audio-track variants send the track as a Java String before any position or
            // labels.
            return this.instance.Call<bool> ("notifyChangeAudioTrack", newAudioTrack, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeAudioTrackWithPosition(String uuid, String newAudioTrack, long position)
        {
            return this.instance.Call<bool> ("notifyChangeAudioTrack", newAudioTrack, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeAudioTrackWithLabels(String uuid, String newAudioTrack, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangeAudioTrack", newAudioTrack, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeAudioTrack(String uuid, String newAudioTrack)
        {
            return this.instance.Call<bool> ("notifyChangeAudioTrack", newAudioTrack);        
        }

        bool _SCORStreamAnalytics_NotifyChangeVideoTrackWithPositionWithLabels(String uuid, String newVideoTrack, long position, AndroidJavaObject labels) 
        {
            // The video-track variants use the same string-first layout as audio.
            return this.instance.Call<bool> ("notifyChangeVideoTrack", newVideoTrack, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeVideoTrackWithPosition(String uuid, String newVideoTrack, long position)
        {
            return this.instance.Call<bool> ("notifyChangeVideoTrack", newVideoTrack, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeVideoTrackWithLabels(String uuid, String newVideoTrack, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangeVideoTrack", newVideoTrack, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeVideoTrack(String uuid, String newVideoTrack)
        {
            return this.instance.Call<bool> ("notifyChangeVideoTrack", newVideoTrack);        
        }

        bool _SCORStreamAnalytics_NotifyChangeSubtitleTrackWithPositionWithLabels(String uuid, String newSubtitle, long position, AndroidJavaObject labels) 
        {
            // The subtitle-track variants send the subtitle as the first, String argument.
            return this.instance.Call<bool> ("notifyChangeSubtitleTrack", newSubtitle, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeSubtitleTrackWithPosition(String uuid, String newSubtitle, long position)
        {
            return this.instance.Call<bool> ("notifyChangeSubtitleTrack", newSubtitle, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeSubtitleTrackWithLabels(String uuid, String newSubtitle, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangeSubtitleTrack", newSubtitle, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeSubtitleTrack(String uuid, String newSubtitle)
        {
            return this.instance.Call<bool> ("notifyChangeSubtitleTrack", newSubtitle);        
        }

        bool _SCORStreamAnalytics_NotifyChangeCDNWithPositionWithLabels(String uuid, String newCDN, long position, AndroidJavaObject labels) 
        {
            // The CDN variants pass the CDN string first, then the optional position and labels.
            return this.instance.Call<bool> ("notifyChangeCDN", newCDN, position, labels);
        }

        bool _SCORStreamAnalytics_NotifyChangeCDNWithPosition(String uuid, String newCDN, long position)
        {
            return this.instance.Call<bool> ("notifyChangeCDN", newCDN, position);        
        }

        bool _SCORStreamAnalytics_NotifyChangeCDNWithLabels(String uuid, String newCDN, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyChangeCDN", newCDN, labels);        
        }

        bool _SCORStreamAnalytics_NotifyChangeCDN(String uuid, String newCDN)
        {
            return this.instance.Call<bool> ("notifyChangeCDN", newCDN);        
        }

        bool _SCORStreamAnalytics_NotifyCustomEventWithPositionWithLabels(String uuid, long position, AndroidJavaObject labels) 
        {
            // Custom events carry no value of their own, only the optional position and labels.
            return this.instance.Call<bool> ("notifyCustomEvent", position, labels);
        }

        bool _SCORStreamAnalytics_NotifyCustomEventWithPosition(String uuid, long position)
        {
            return this.instance.Call<bool> ("notifyCustomEvent", position);        
        }

        bool _SCORStreamAnalytics_NotifyCustomEventWithLabels(String uuid, AndroidJavaObject labels)
        {
            return this.instance.Call<bool> ("notifyCustomEvent", labels);        
        }

        bool _SCORStreamAnalytics_NotifyCustomEvent(String uuid)
        {
            return this.instance.Call<bool> ("notifyCustomEvent");        
        }

        AndroidJavaObject _SCORStreamAnalytics_GetHeartbeatIntervals(String uuid)
        {
            // Returns the Java heartbeat-interval object as a new handle; the HeartbeatIntervals
            // getter converts it on each read.
            return this.instance.Call<AndroidJavaObject> ("getHeartbeatIntervals");        
        }

        /// <summary>
        /// Like every other call, the value itself is what reaches Call.
        /// </summary>
        void _SCORStreamAnalytics_SetHeartbeatIntervals(String uuid, AndroidJavaObject value)
        {
            this.instance.Call ("setHeartbeatIntervals", value);        
        }

        void _SCORStreamAnalytics_SetLabelWithName(String uuid, String name, String value)
        {
            // Sets one label with two Java String arguments, signature
            // (Ljava/lang/String;Ljava/lang/String;)V, without marshalling a dictionary.
            this.instance.Call ("setLabel", name, value);
        }

        String _SCORStreamAnalytics_ValueForLabel(String uuid, String name)
        {
            // Call<String> asks for a Java String return and hands it back converted to a C#
            // string.
            return this.instance.Call<String> ("getLabel", name);
        }

        bool _SCORStreamAnalytics_ConstainsLabel(String uuid, String labelName)
        {
            // One String argument and a boolean result, taken straight from the Java
            // containsLabel.
            return this.instance.Call<bool> ("containsLabel", labelName);        
        }

        //Property Getters and setters
        public String UUID { get { return this._UUID; } }

        /// <summary>
        /// Each accessor is a live round trip: get calls the Java reader, set calls the Java
        /// writer, and the value is never stored in C#.
        /// </summary>
        public bool PauseOnBufferingEnabled { get { return this._SCORStreamAnalytics_GetPauseOnBufferingEnabled (this.UUID); } set { this._SCORStreamAnalytics_SetPauseOnBufferingEnabled (this.UUID, value); } }

        /// <summary>
        /// Get reaches isThrottlingEnabled and set reaches setThrottling, through the helpers
        /// above.
        /// </summary>
        public bool ThrottlingEnabled { get { return this._SCORStreamAnalytics_GetThrottlingEnabled (this.UUID); } set { this._SCORStreamAnalytics_SetThrottlingEnabled (this.UUID, value); } }

        /// <summary>
        /// The setter widens the long to double for the helper, so 250 goes out as 250.0. The
        /// getter returns Java's long unchanged.
        /// </summary>
        public long PlaybackIntervalMergeTolerance { get { return this._SCORStreamAnalytics_GetPlaybackIntervalMergeTolerance (this.UUID); } set { this._SCORStreamAnalytics_SetPlaybackIntervalMergeTolerance (this.UUID, value); } }

        /// <summary>
        /// Reading and writing this property reaches the Java throttling-delay methods.
        /// </summary>
        public long ThrottlingDelay { get { return this._SCORStreamAnalytics_GetThrottlingDelay (this.UUID); } set { this._SCORStreamAnalytics_SetThrottlingDelay (this.UUID, value); } }

        /// <summary>
        /// Same get and set round trip as ThrottlingDelay: long in, double out to Java, long back.
        /// </summary>
        public long PauseOnBufferingInterval { get { return this._SCORStreamAnalytics_GetPauseOnBufferingInterval (this.UUID); } set { this._SCORStreamAnalytics_SetPauseOnBufferingInterval (this.UUID, value); } }

        /// <summary>
        /// A set followed at once by a get makes two separate JNI calls.
        /// </summary>
        public long KeepAliveInterval { get { return this._SCORStreamAnalytics_GetKeepAliveInterval (this.UUID); } set { this._SCORStreamAnalytics_SetKeepAliveInterval (this.UUID, value); } }

        /// <summary>
        /// The offset is written as a double and read back as a long, like the interval properties.
        /// </summary>
        public long LoadTimeOffset { get { return this._SCORStreamAnalytics_GetLoadTimeOffset (this.UUID); } set { this._SCORStreamAnalytics_SetLoadTimeOffset (this.UUID, value); } }

        public void Reset ()
        {
            // Delegates to the reset helper; no C# state is cleared.
            this._SCORStreamAnalytics_Reset (this.UUID);        
        }

        public void CreatePlaybackSession (Dictionary<String, String> labels)
        {
            // Util.Marshall converts the dictionary into the Java object handed to
            // createPlaybackSession, and the helper's string result is discarded.
            this._SCORStreamAnalytics_CreatePlaybackSessionWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void CreatePlaybackSession ()
        {
            // Same as the labelled overload without any label argument.
            this._SCORStreamAnalytics_CreatePlaybackSession (this.UUID);
        }

        /// <summary>
        /// Write-only property, so any attempt to read it fails to compile.
        /// </summary>
        public long DVRWindowLength { 
            set { this._SCORStreamAnalytics_SetDVRWindowLength (this.UUID, value); }
        }

        /// <summary>
        /// Also write-only; the long reaches setDVRWindowOffset as a Java long.
        /// </summary>
        public long DVRWindowOffset { 
            set { this._SCORStreamAnalytics_SetDVRWindowOffset (this.UUID, value); }
        }

        public Dictionary<String,String> Labels {
            // Every read makes the static Java getLabels call and converts the result with
            // Util.ToDictionary.
            get { return Util.ToDictionary(this._SCORStreamAnalytics_GetLabels (this.UUID)); }
            set { 
                // The whole dictionary is marshalled and sent to Java in one setLabels call.
                this._SCORStreamAnalytics_SetLabels (this.UUID, Util.Marshall (value));
            }
        }

        public void NotifyPlay (long position, Dictionary<String,String> labels)
        {
            // The public notify methods are void, so the boolean each helper gets back from Java
            // is dropped at this layer.
            this._SCORStreamAnalytics_NotifyPlayWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyPlay (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyPlayWithLabels (this.UUID, Util.Marshall (labels));
        }

        /// <summary>
        /// An int argument such as NotifyPlay(0) binds to this long overload by implicit
        /// conversion, because int does not convert to Dictionary.
        /// </summary>
        public void NotifyPlay (long position)
        {
            this._SCORStreamAnalytics_NotifyPlayWithPosition (this.UUID, position);
        }

        public void NotifyPlay () 
        {
            // Calls the no-argument Java notifyPlay through its helper.
            this._SCORStreamAnalytics_NotifyPlay (this.UUID);
        }

        public void NotifyPause (long position, Dictionary<String,String> labels)
        {
            // The pause overloads have the same four shapes as NotifyPlay: position plus labels,
            // labels only, position only, and nothing.
            this._SCORStreamAnalytics_NotifyPauseWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyPause (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyPauseWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyPause (long position)
        {
            this._SCORStreamAnalytics_NotifyPauseWithPosition (this.UUID, position);
        }

        public void NotifyPause () 
        {
            this._SCORStreamAnalytics_NotifyPause (this.UUID);
        }

        public void NotifyEnd (long position, Dictionary<String,String> labels)
        {
            // The end overloads marshal labels only in the forms that take them; the position-only
            // and bare forms skip Util.Marshall entirely.
            this._SCORStreamAnalytics_NotifyEndWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyEnd (long position)
        {
            this._SCORStreamAnalytics_NotifyEndWithPosition (this.UUID, position);
        }

        public void NotifyEnd (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyEndWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyEnd () 
        {
            this._SCORStreamAnalytics_NotifyEnd (this.UUID);
        }

        public void NotifyBufferStart (long position, Dictionary<String,String> labels)
        {
            // Buffer start with both position and labels, marshalled here before the helper
            // forwards them.
            this._SCORStreamAnalytics_NotifyBufferStartWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyBufferStart (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyBufferStartWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyBufferStart (long position)
        {
            this._SCORStreamAnalytics_NotifyBufferStartWithPosition (this.UUID, position);
        }

        public void NotifyBufferStart () 
        {
            this._SCORStreamAnalytics_NotifyBufferStart (this.UUID);
        }

        /// <summary>
        /// All four buffer-stop overloads reach the Java method "notifyBufferStop"; see the private
        /// methods above.
        /// </summary>
        public void NotifyBufferStop (long position, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyBufferStopWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyBufferStop (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyBufferStopWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyBufferStop (long position)
        {
            this._SCORStreamAnalytics_NotifyBufferStopWithPosition (this.UUID, position);
        }

        public void NotifyBufferStop () 
        {
            this._SCORStreamAnalytics_NotifyBufferStop (this.UUID);
        }

        public void NotifyLoad (long position, Dictionary<String,String> labels)
        {
            // The load overloads reach notifyLoad through the helpers, which match the four
            // shapes.
            this._SCORStreamAnalytics_NotifyLoadWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyLoad (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyLoadWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyLoad (long position)
        {
            this._SCORStreamAnalytics_NotifyLoadWithPosition (this.UUID, position);
        }

        public void NotifyLoad () 
        {
            this._SCORStreamAnalytics_NotifyLoad (this.UUID);
        }

        public void NotifyEngage (long position, Dictionary<String,String> labels)
        {
            // The engage overloads forward unchanged to notifyEngage.
            this._SCORStreamAnalytics_NotifyEngageWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyEngage (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyEngageWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyEngage (long position)
        {
            this._SCORStreamAnalytics_NotifyEngageWithPosition (this.UUID, position);
        }

        public void NotifyEngage () 
        {
            this._SCORStreamAnalytics_NotifyEngage (this.UUID);
        }

        public void NotifySeekStart (long position, Dictionary<String,String> labels)
        {
            // The SeekStart overloads end up at the Java method notifySeek.
            this._SCORStreamAnalytics_NotifySeekStartWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifySeekStart (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifySeekStartWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifySeekStart (long position)
        {
            this._SCORStreamAnalytics_NotifySeekStartWithPosition (this.UUID, position);
        }

        public void NotifySeekStart () 
        {
            this._SCORStreamAnalytics_NotifySeekStart (this.UUID);
        }

        public void NotifySkipAd (long position, Dictionary<String,String> labels)
        {
            // Skip-ad with position and labels; the labels are marshalled first.
            this._SCORStreamAnalytics_NotifySkipAdWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifySkipA (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifySkipAdWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifySkipAd (long position)
        {
            this._SCORStreamAnalytics_NotifySkipAdWithPosition (this.UUID, position);
        }

        public void NotifySkipAd () 
        {
            this._SCORStreamAnalytics_NotifySkipAd (this.UUID);
        }

        public void NotifyCallToAction (long position, Dictionary<String,String> labels)
        {
            // Call-to-action with both arguments; the helper's boolean result is not returned.
            this._SCORStreamAnalytics_NotifyCallToActionPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyCallToAction (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyCallToActionWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyCallToAction (long position)
        {
            this._SCORStreamAnalytics_NotifyCallToActionWithPosition (this.UUID, position);
        }

        public void NotifyCallToAction () 
        {
            this._SCORStreamAnalytics_NotifyCallToAction (this.UUID);
        }

        public void NotifyError (long position, Dictionary<String,String> labels)
        {
            // Error with position and labels, forwarded to notifyError.
            this._SCORStreamAnalytics_NotifyErrorPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyError (long position)
        {
            this._SCORStreamAnalytics_NotifyErrorWithPosition (this.UUID, position);
        }

        public void NotifyError (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyErrorWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyError () 
        {
            this._SCORStreamAnalytics_NotifyError (this.UUID);
        }

        public void NotifyTransferPlayback (long position, Dictionary<String,String> labels)
        {
            // Transfer-playback with both arguments, forwarded to notifyTransferPlayback.
            this._SCORStreamAnalytics_NotifyTransferPlaybackPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyTransferPlayback (long position)
        {
            this._SCORStreamAnalytics_NotifyTransferPlaybackWithPosition (this.UUID, position);
        }

        public void NotifyTransferPlayback (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyTransferPlaybackWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyTransferPlayback () 
        {
            this._SCORStreamAnalytics_NotifyTransferPlayback (this.UUID);
        }

        public void NotifyDRMFail (long position, Dictionary<String,String> labels)
        {
            // DRM failure with both arguments, forwarded to notifyDRMFail.
            this._SCORStreamAnalytics_NotifyDRMFailPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyDRMFail (long position)
        {
            this._SCORStreamAnalytics_NotifyDRMFailWithPosition (this.UUID, position);
        }

        public void NotifyDRMFail (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyDRMFailWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyDRMFail () 
        {
            this._SCORStreamAnalytics_NotifyDRMFail (this.UUID);
        }

        public void NotifyDRMApprove (long position, Dictionary<String,String> labels)
        {
            // DRM approval with both arguments, forwarded to notifyDRMApprove.
            this._SCORStreamAnalytics_NotifyDRMApprovePositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyDRMApprove (long position)
        {
            this._SCORStreamAnalytics_NotifyDRMApproveWithPosition (this.UUID, position);
        }

        public void NotifyDRMApprove (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyDRMApproveWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyDRMApprove () 
        {
            this._SCORStreamAnalytics_NotifyDRMApprove (this.UUID);
        }

        public void NotifyDRMDeny (long position, Dictionary<String,String> labels)
        {
            // DRM denial with both arguments, forwarded to notifyDRMDeny.
            this._SCORStreamAnalytics_NotifyDRMDenyPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyDRMDeny (long position)
        {
            this._SCORStreamAnalytics_NotifyDRMDenyWithPosition (this.UUID, position);
        }

        public void NotifyDRMDeny (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyDRMDenyWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyDRMDeny () 
        {
            this._SCORStreamAnalytics_NotifyDRMDeny (this.UUID);
        }

        public void NotifyChangeBitrate (int newBitrate, long position, Dictionary<String,String> labels)
        {
            // The int bitrate, long position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangeBitrateWithLabelsWithPosition (this.UUID, newBitrate, position, Util.Marshall (labels));
        }

        public void NotifyChangeBitrate (int newBitrate, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeBitrateWithPosition (this.UUID, newBitrate, position);
        }

        public void NotifyChangeBitrate (int newBitrate, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeBitrateWithLabels (this.UUID, newBitrate, Util.Marshall (labels));
        }

        public void NotifyChangeBitrate (int newBitrate) 
        {
            this._SCORStreamAnalytics_NotifyChangeBitrate (this.UUID, newBitrate);
        }

        public void NotifyChangePlaybackRate (int newPlaybackRate, long position, Dictionary<String,String> labels)
        {
            // The whole-number rate, position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangePlaybackRatePositionWithLabels (this.UUID, newPlaybackRate, position, Util.Marshall (labels));
        }

        public void NotifyChangePlaybackRate (int newPlaybackRate, long position)
        {
            this._SCORStreamAnalytics_NotifyChangePlaybackRateWithPosition (this.UUID, newPlaybackRate, position);
        }

        public void NotifyChangePlaybackRate (int newPlaybackRate, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangePlaybackRateWithLabels (this.UUID, newPlaybackRate, Util.Marshall (labels));
        }

        public void NotifyChangePlaybackRate (int newPlaybackRate) 
        {
            this._SCORStreamAnalytics_NotifyChangePlaybackRate (this.UUID, newPlaybackRate);
        }

        public void NotifyChangeVolumePositionWithLabels (int newVolume, long position, Dictionary<String,String> labels)
        {
            // The volume form with position and labels forwards all three to notifyChangeVolume.
            this._SCORStreamAnalytics_NotifyChangeVolumePositionWithLabels (this.UUID, newVolume, position, Util.Marshall (labels));
        }

        public void NotifyChangeVolume (int newVolume, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeVolumeWithPosition (this.UUID, newVolume, position);
        }

        public void NotifyChangeVolume (int newVolume, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeVolumeWithLabels (this.UUID, newVolume, Util.Marshall (labels));
        }

        public void NotifyChangeVolume (int newVolume) 
        {
            this._SCORStreamAnalytics_NotifyChangeVolume (this.UUID, newVolume);
        }

        public void NotifyChangeWindowState (String newState, long position, Dictionary<String,String> labels)
        {
            // The window state string, position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangeWindowStateWithPositionWithLabels (this.UUID, newState, position, Util.Marshall (labels));
        }

        public void NotifyChangeWindowState (String newState, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeWindowStateWithPosition (this.UUID, newState, position);
        }

        public void NotifyChangeWindowState (String newState, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeWindowStateWithLabels (this.UUID, newState, Util.Marshall (labels));
        }

        public void NotifyChangeWindowState (String newState) 
        {
            this._SCORStreamAnalytics_NotifyChangeWindowState (this.UUID, newState);
        }

        public void NotifyChangeAudioTrack (String newAudioTrack, long position, Dictionary<String,String> labels)
        {
            // The audio track string, position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangeAudioTrackWithPositionWithLabels (this.UUID, newAudioTrack, position, Util.Marshall (labels));
        }

        public void NotifyChangeAudioTrack (String newAudioTrack, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeAudioTrackWithPosition (this.UUID, newAudioTrack, position);
        }

        public void NotifyChangeAudioTrack (String newAudioTrack, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeAudioTrackWithLabels (this.UUID, newAudioTrack, Util.Marshall (labels));
        }

        public void NotifyChangeAudioTrack (String newAudioTrack) 
        {
            this._SCORStreamAnalytics_NotifyChangeAudioTrack (this.UUID, newAudioTrack);
        }

        public void NotifyChangeVideoTrack (String newVideoTrack, long position, Dictionary<String,String> labels)
        {
            // The video track string, position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangeVideoTrackWithPositionWithLabels (this.UUID, newVideoTrack, position, Util.Marshall (labels));
        }

        public void NotifyChangeVideoTrack (String newVideoTrack, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeVideoTrackWithPosition (this.UUID, newVideoTrack, position);
        }

        public void NotifyChangeVideoTrack (String newVideoTrack, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeVideoTrackWithLabels (this.UUID, newVideoTrack, Util.Marshall (labels));
        }

        public void NotifyChangeVideoTrack (String newVideoTrack) 
        {
            this._SCORStreamAnalytics_NotifyChangeVideoTrack (this.UUID, newVideoTrack);
        }

        public void NotifyChangeSubtitleTrack (String newSubtitle, long position, Dictionary<String,String> labels)
        {
            // The subtitle string, position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangeSubtitleTrackWithPositionWithLabels (this.UUID, newSubtitle, position, Util.Marshall (labels));
        }

        public void NotifyChangeSubtitleTrack (String newSubtitle, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeSubtitleTrackWithPosition (this.UUID, newSubtitle, position);
        }

        public void NotifyChangeSubtitleTrack (String newSubtitle, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeSubtitleTrackWithLabels (this.UUID, newSubtitle, Util.Marshall (labels));
        }

        public void NotifyChangeSubtitleTrack (String newSubtitle) 
        {
            this._SCORStreamAnalytics_NotifyChangeSubtitleTrack (this.UUID, newSubtitle);
        }

        public void NotifyChangeCDN (String newCDN, long position, Dictionary<String,String> labels)
        {
            // The CDN string, position and marshalled labels pass through in that order.
            this._SCORStreamAnalytics_NotifyChangeCDNWithPositionWithLabels (this.UUID, newCDN, position, Util.Marshall (labels));
        }

        public void NotifyChangeCDN (String newCDN, long position)
        {
            this._SCORStreamAnalytics_NotifyChangeCDNWithPosition (this.UUID, newCDN, position);
        }

        public void NotifyChangeCDN (String newCDN, Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyChangeCDNWithLabels (this.UUID, newCDN, Util.Marshall (labels));
        }

        public void NotifyChangeCDN (String newCDN) 
        {
            this._SCORStreamAnalytics_NotifyChangeCDN (this.UUID, newCDN);
        }

        public void NotifyCustomEvent (long position, Dictionary<String,String> labels)
        {
            // A custom event with position and labels, marshalled here and forwarded to
            // notifyCustomEvent.
            this._SCORStreamAnalytics_NotifyCustomEventWithPositionWithLabels (this.UUID, position, Util.Marshall (labels));
        }

        public void NotifyCustomEvent (Dictionary<String,String> labels)
        {
            this._SCORStreamAnalytics_NotifyCustomEventWithLabels (this.UUID, Util.Marshall (labels));
        }

        public void NotifyCustomEvent (long position)
        {
            this._SCORStreamAnalytics_NotifyCustomEventWithPosition (this.UUID, position);
        }

        public void NotifyCustomEvent () 
        {
            this._SCORStreamAnalytics_NotifyCustomEvent (this.UUID);
        }

        /// <summary>
        /// Each get builds a fresh dictionary from Java. Each set marshals the dictionary and sends
        /// it to Java.
        /// </summary>
        public Dictionary<String,String> HeartbeatIntervals { 
            get { return Util.ToDictionary(this._SCORStreamAnalytics_GetHeartbeatIntervals (this.UUID)); }
            set { this._SCORStreamAnalytics_SetHeartbeatIntervals (this.UUID, Util.Marshall (value)); }
        }

        /// <summary>
        /// This returns the wrapper built in the constructor. It wraps the Java object returned by
        /// getPlaybackSession, whichever constructor is used.
        /// </summary>
        public PlaybackSession PlaybackSession { get { return this._playbackSession; } }

        public void SetLabel (String name, String value)
        {
            // Sets a single label directly, without building or marshalling a dictionary.
            this._SCORStreamAnalytics_SetLabelWithName (this.UUID, name, value);
        }

        public String ValueForLabel (String name)
        {
            // Returns whatever string the Java getLabel gives back for that name.
            return this._SCORStreamAnalytics_ValueForLabel (this.UUID, name);
        }

        public bool ConstainsLabel (String labelName)
        {
            // Returns the boolean from Java containsLabel for that name, unchanged.
            return this._SCORStreamAnalytics_ConstainsLabel (this.UUID, labelName);
        }
    }
}
