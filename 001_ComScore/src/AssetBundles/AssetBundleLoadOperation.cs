/*
 * Lets a coroutine yield on a load operation: MoveNext reports unfinished until the subclass's
 * IsDone returns true, and Current is always null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // For Dictionary

namespace AssetBundles
{
    abstract public class AssetBundleLoadOperation : IEnumerator
    {
        abstract public bool Update();
        abstract public bool IsDone();

		#region IEnumerator implementation

		public object Current {
			get {
				return null;
			}
		}

		public bool MoveNext ()
		{
			return !IsDone();
		}

		public void Reset ()
		{
			
		}
			
		#endregion
    }
}
