// Working replacement for the ballistic solver `fts` the cannons call: launch velocities that carry a
// projectile to a still or moving target under gravity, and the range of a launch speed.
using System;
using UnityEngine;

public static class fts
{
    /// <summary>Farthest horizontal reach at this speed from initialHeight above the landing plane.</summary>
    public static float ballistic_range(float speed, float gravity, float initialHeight)
    {
        double a = Math.PI / 4, v = speed, g = gravity, h = initialHeight;
        // best angle for a launch from height h
        if (h != 0) a = Math.Asin(v / Math.Sqrt(2 * (v * v + g * h)));
        double vx = v * Math.Cos(a), vy = v * Math.Sin(a);
        double t = (vy + Math.Sqrt(Math.Max(0, vy * vy + 2 * g * h))) / g;
        return (float)(vx * t);
    }

    /// <summary>Launch velocities of the given speed that hit a still target; returns how many (s0 the lower arc).</summary>
    public static int solve_ballistic_arc(Vector3 proj_pos, float proj_speed, Vector3 target, float gravity, out Vector3 s0, out Vector3 s1)
    {
        s0 = s1 = Vector3.zero;
        Vector3 diff = target - proj_pos;
        Vector3 flat = new Vector3(diff.x, 0, diff.z);
        double x = flat.magnitude, y = diff.y, v2 = (double)proj_speed * proj_speed, g = gravity;
        if (x < 1e-6) return 0;
        double root = v2 * v2 - g * (g * x * x + 2 * y * v2);
        if (root < 0) return 0;
        root = Math.Sqrt(root);
        double low = Math.Atan2(v2 - root, g * x), high = Math.Atan2(v2 + root, g * x);
        Vector3 dir = flat.normalized;
        s0 = dir * (float)(Math.Cos(low) * proj_speed) + Vector3.up * (float)(Math.Sin(low) * proj_speed);
        s1 = dir * (float)(Math.Cos(high) * proj_speed) + Vector3.up * (float)(Math.Sin(high) * proj_speed);
        return root == 0 ? 1 : 2;
    }

    /// <summary>As above for a target moving at target_velocity: finds the flight times t where |d + v t - g t²/2| = speed t.</summary>
    public static int solve_ballistic_arc(Vector3 proj_pos, float proj_speed, Vector3 target_pos, Vector3 target_velocity, float gravity, out Vector3 s0, out Vector3 s1)
    {
        s0 = s1 = Vector3.zero;
        Vector3 d = target_pos - proj_pos;
        double G = gravity, S = proj_speed;
        // |d + v t + (0, g t²/2, 0)|² = S² t²  →  quartic in t, solved by scanning and bisection
        Func<double, double> f = t =>
        {
            double px = d.x + target_velocity.x * t, py = d.y + target_velocity.y * t + 0.5 * G * t * t, pz = d.z + target_velocity.z * t;
            return px * px + py * py + pz * pz - S * S * t * t;
        };
        int n = 0;
        double step = 0.01, prev = f(step);
        for (double t = step * 2; t < 60 && n < 2; t += step)
        {
            double cur = f(t);
            if (Math.Sign(cur) != Math.Sign(prev))
            {
                double lo = t - step, hi = t;
                for (int i = 0; i < 60; i++) { double mid = (lo + hi) / 2; if (Math.Sign(f(mid)) == Math.Sign(f(lo))) lo = mid; else hi = mid; }
                double tt = (lo + hi) / 2;
                Vector3 hit = target_pos + target_velocity * (float)tt;
                Vector3 vel = (hit - proj_pos) / (float)tt + Vector3.up * (float)(0.5 * G * tt);
                if (n == 0) s0 = vel; else s1 = vel;
                n++;
            }
            prev = cur;
        }
        return n;
    }
}
