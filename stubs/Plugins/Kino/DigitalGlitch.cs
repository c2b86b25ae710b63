// Stand-in for Keijiro's Kino DigitalGlitch image effect: keeps its intensity; nothing is rendered.
using UnityEngine;

namespace Kino
{
    public class DigitalGlitch : MonoBehaviour
    {
        [SerializeField, Range(0, 1)]
        float _intensity = 0;

        public float intensity
        {
            get { return _intensity; }
            set { _intensity = value; }
        }
    }
}
