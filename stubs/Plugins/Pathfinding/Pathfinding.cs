// Stand-in for the A* Pathfinding Project (namespace Pathfinding) without a navigation graph: a path runs straight from start to end.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class NNConstraint
    {
        public bool constrainWalkability = true;
        public bool walkable = true;

        /// <summary>No restriction on the nodes a path may snap to.</summary>
        public static NNConstraint None
        {
            get { return new NNConstraint { constrainWalkability = false }; }
        }

        public static NNConstraint Default
        {
            get { return new NNConstraint(); }
        }
    }

    public abstract class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public OnPathDelegate callback;
        public NNConstraint nnConstraint = NNConstraint.Default;
        public string errorLog = "";

        public bool error { get; protected set; }

        /// <summary>Fills vectorPath; with no graph the result is the straight line.</summary>
        internal abstract void Calculate();
    }

    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            return new ABPath { startPoint = start, endPoint = end, callback = callback };
        }

        internal override void Calculate()
        {
            vectorPath = new List<Vector3> { startPoint, endPoint };
            error = false;
        }
    }

    /// <summary>Computes requested paths and hands each one back on the next frame, through the path's own callback,
    /// the StartPath callback, then pathCallback.</summary>
    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;

        readonly List<KeyValuePair<Path, OnPathDelegate>> pending = new List<KeyValuePair<Path, OnPathDelegate>>();

        public Path StartPath(Path p, OnPathDelegate callback = null)
        {
            p.Calculate();
            pending.Add(new KeyValuePair<Path, OnPathDelegate>(p, callback));
            return p;
        }

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            return StartPath(ABPath.Construct(start, end, null), callback);
        }

        void Update()
        {
            if (pending.Count == 0) return;
            KeyValuePair<Path, OnPathDelegate>[] done = pending.ToArray();
            pending.Clear();
            foreach (KeyValuePair<Path, OnPathDelegate> entry in done)
            {
                if (entry.Key.callback != null) entry.Key.callback(entry.Key);
                if (entry.Value != null) entry.Value(entry.Key);
                if (pathCallback != null) pathCallback(entry.Key);
            }
        }
    }

    /// <summary>The graph data; with no graph, scanning has nothing to rebuild.</summary>
    public class AstarData
    {
        public static AstarData active = new AstarData();

        public void Scan() { }
    }
}
