// Stand-in for Dark Tonic's Master Audio (namespace DarkTonic.MasterAudio): the callers name only the namespace, so only the main component is here.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
    }
}
