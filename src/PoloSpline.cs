/*
 * Evaluates a clamped B-spline over 3D control points with integer knots. BSpline returns a fixed
 * number of points in one call. BeginSpline stores the points and knots so GetPoint can map a
 * weight from 0 to 1 onto the curve. ComputeIntervals builds the knots, Blend gives each point's
 * basis weight at a parameter, and ComputePoint sums the weighted points. The value passed as
 * degree acts as the order: 1 gives steps, 2 straight segments, 3 quadratic pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

public class PoloSpline {
    private int n;
    private int[] u;
    private int d;
    private int r;
    private float increment;
    private Vector3 calcxyz;

    private int outputIndex;


    public List<Vector3> cvs;

    public static Vector3[] BSpline(Vector3[] curvs, int degree, int resolution) {
        Vector3[] output = new Vector3[resolution];

        int n = curvs.Length - 1;



        // n + degree + 1 knots. For example, five points with degree 3 give u = 0,0,0,1,2,3,3,3.
        int[] u = new int[n + degree + 1];
        ComputeIntervals(ref u, n, degree);

        // Spreads resolution - 1 steps from 0 toward the top knot n - degree + 2. Five points,
        // degree 3 and resolution 7 give 3 / 6 = 0.5, so v runs 0, 0.5 ... 2.5, and the last slot
        // takes the last control point. With resolution 1 the loop is skipped and only that last
        // point is returned.
        float increment = (n - degree + 2f) / (resolution - 1f);

        // Calc points
        float v = 0f;
        int outputIndex = 0;
        for (int i = 0; i < resolution - 1; i++) {
            Vector3 calcxyz = ComputePoint(u, n, degree, v, curvs);
            output[outputIndex].x = calcxyz.x;
            output[outputIndex].y = calcxyz.y;
            output[outputIndex++].z = calcxyz.z;
            v = v + increment;
        }

        output[outputIndex].x = curvs[n].x;
        output[outputIndex].y = curvs[n].y;
        output[outputIndex].z = curvs[n].z;

        return output;
    }
    
    public static Vector3[] BSpline(List<Vector3> curvs, int degree, int resolution) {
        Vector3[] output = new Vector3[resolution];
        int n = curvs.Count - 1;

        int[] u = new int[n + degree + 1];
        ComputeIntervals(ref u, n, degree);

        float increment = (n - degree + 2f) / (resolution - 1f);

        // Calc points
        float v = 0f;
        for (int i = 0; i < resolution - 1; i++) {
            Vector3 calcxyz = ComputePoint(u, n, degree, v, curvs);
            output[i].x = calcxyz.x;
            output[i].y = calcxyz.y;
            output[i].z = calcxyz.z;
            v = v + increment;
            // Yields the rest of the thread's time slice on each step; the result does not change.
            Thread.Sleep(0);
        }

        output[resolution - 1].x = curvs[n].x;
        output[resolution - 1].y = curvs[n].y;
        output[resolution - 1].z = curvs[n].z;

        return output;
    }

    /// <summary>
    /// Cox–de Boor recursion on order t. At t 1 the basis is 1 on the half-open span from u[k] up
    /// to u[k+1] and 0 elsewhere; higher orders mix two lower ones. The equal-knot branches drop
    /// any term whose denominator would be zero.
    /// </summary>
    protected static float Blend(int k, int t, int[] u, float v) {
        float value;

        if (t == 1) {
            if ((u[k] <= v) && (v < u[k + 1]))
                value = 1;
            else
                value = 0;
        } else {
            if ((u[k + t - 1] == u[k]) && (u[k + t] == u[k + 1]))
                value = 0;
            else if (u[k + t - 1] == u[k])
                value = (u[k + t] - v) / (u[k + t] - u[k + 1]) * Blend(k + 1, t - 1, u, v);
            else if (u[k + t] == u[k + 1])
                value = (v - u[k]) / (u[k + t - 1] - u[k]) * Blend(k, t - 1, u, v);
            else
                value = (v - u[k]) / (u[k + t - 1] - u[k]) * Blend(k, t - 1, u, v) + (u[k + t] - v) / (u[k + t] - u[k + 1]) * Blend(k + 1, t - 1, u, v);
        }
        return value;
    }

    protected static void ComputeIntervals(ref int[] u, int n, int t) {
        // Produces t zeros, then 1 up to n - t + 1, then t copies of n - t + 2, so the curve is
        // clamped at both ends.
        for (int j = 0; j <= n + t; j++) {
            if (j < t)
                u[j] = 0;
            else if ((t <= j) && (j <= n))
                u[j] = j - t + 1;
            else if (j > n)
                u[j] = n - t + 2;
        }
    }

    protected static Vector3 ComputePoint(int[] u, int n, int t, float v, Vector3[] control) {
        int k;
        float b;
        Vector3 output;

        output.x = 0;
        output.y = 0;
        output.z = 0;
        // Inside the knot range the weights sum to 1, so the result is a weighted mix of the
        // points. Outside that range every weight is 0 and the result is the zero vector.
        for (k = 0; k <= n; k++) {
            b = Blend(k, t, u, v);
            output.x = output.x + (control[k].x * b);
            output.y = output.y + (control[k].y * b);
            output.z = output.z + (control[k].z * b);
        }

        return output;
    }

    protected static Vector3 ComputePoint(int[] u, int n, int t, float v, List<Vector3> control) {
        int k;
        float b;
        Vector3 output;

        output.x = 0;
        output.y = 0;
        output.z = 0;
        for (k = 0; k <= n; k++) {
            b = Blend(k, t, u, v);
            output.x = output.x + (control[k].x * b);
            output.y = output.y + (control[k].y * b);
            output.z = output.z + (control[k].z * b);
            Thread.Sleep(0);
        }

        return output;
    }

    /// <summary>
    /// Must be called before GetPoint. It keeps the list reference, so later edits to the list
    /// change GetPoint's results. Here increment divides by resolution, so r * increment equals the
    /// top knot.
    /// </summary>
    public void BeginSpline(List<Vector3> curvs, int degree, int resolution) {
        n = curvs.Count - 1;
        u = new int[n + degree + 1];
        d = degree;
        r = resolution;
        cvs = curvs;

        ComputeIntervals(ref u, n, degree);
        increment = (n - degree + 2f) / (resolution);
    }

    public Vector3 GetPoint(float weight) {
        // Weight 1 is the end knot, where Blend's half-open test leaves every basis 0: the curve ends on the
        // last control point, as in BSpline.
        if (weight >= 1f)
            return cvs[n];
        // Maps the weight linearly onto the knot range: with five points and degree 3, weight 0.5
        // gives v = 1.5. A negative weight gives the zero vector.
        return ComputePoint(u, n, d, (r * increment) * weight, cvs);
    }

    public int GetResolution() {
        return r;
    }

}
