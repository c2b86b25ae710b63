// Stand-in for Digital Opus's Mesh Baker core namespace (DigitalOpus.MB.Core): the callers name only the namespace.
namespace DigitalOpus.MB.Core
{
    public enum MB2_LogLevel
    {
        none,
        error,
        warn,
        info,
        debug,
        trace
    }
}
