/*
 * Each Update sums the square roots of 0 to t-1 and discards the sum, costing frame time that
 * grows with t.
 */
using UnityEngine;

public class LagSimulator : MonoBehaviour {
    public int t = 3000000;

    private void Update() {
        float temp = 0.0f;
        for (int i = 0; i < t; i++) {
            temp += Mathf.Sqrt(i);
        }
    }
}
