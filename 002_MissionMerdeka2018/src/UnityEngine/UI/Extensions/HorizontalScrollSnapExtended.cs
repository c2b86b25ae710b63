/*
 * HorizontalScrollSnap subclass that adds only an empty OnValidate method.
 */
using UnityEngine.UI;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnapExtended : HorizontalScrollSnap
    {

        private void OnValidate() {
        }
    }
}
