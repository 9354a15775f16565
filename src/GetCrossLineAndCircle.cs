/*
 * Finds where the segment from lineStart to lineEnd meets a circle and returns zero, one or two
 * points, nearest to lineStart first.
 */
using System.Linq;
using UnityEngine;

public class GetCrossLineAndCircle : MonoBehaviour
{

    public static Vector2[] get(Vector2 lineStart, Vector2 lineEnd, Vector2 circlePos, float circleR)
    {
        var diff = lineEnd - lineStart;
        float a = diff.x * diff.x + diff.y * diff.y;   // ベクトルの内積を求める
        if (a == 0)
        {
            return new Vector2[] { };
        }

        float b = a * 2;
        var d = lineStart - circlePos;
        // With P(t) = lineStart + diff*t, the condition |P - circlePos|^2 = R^2 becomes a*t^2 +
        // c*t + e = 0. b holds 2a, the divisor in the quadratic formula.
        float c = 2 * diff.x * d.x + 2 * diff.y * d.y;
        float e = d.x * d.x + d.y * d.y - circleR * circleR;

        // 判別式 b^2-4ac
        float f = c * c - 4 * a * e;
        // A negative discriminant, meaning the line misses the circle, makes this root NaN.
        float r2 = Mathf.Sqrt(f);
        float t1 = (-c - r2) / b;
        float t2 = (-c + r2) / b;

        float t = Mathf.Min(Mathf.Max(0, t1), Mathf.Max(0, t2), 1);

        if (float.IsNaN(t))
        {
            return new Vector2[] { };
        }

        // A root exactly at 0 means lineStart lies on the circle, and that point alone is
        // returned.
        if (t == 0)
        {
            if (t1 == 0 || t2 == 0)
            {
                return new Vector2[] { lineStart };
            }
        }
        var move1 = diff * t1;
        var move2 = diff * t2;
        Vector2 result = new Vector2();
        var pos1 = lineStart + move1;
        var pos2 = lineStart + move2;
        int crossCount = 0;
        // Only roots in [0, 1] lie on the segment. Example: from (0,5) to (0,-5), circle at the
        // origin with R 3, gives a 100, c -100, e 16, f 3600, t1 0.2 and t2 0.8, which yield (0,3)
        // then (0,-3).
        if (t1 <= 1 && t1 >= 0)
        {
            crossCount++;
            result = pos1;
        }
        if (t2 <= 1 && t2 >= 0)
        {
            crossCount++;
            result = pos2;
        }

        if (crossCount == 0)
        {
            return new Vector2[] { };
        }
        else if (crossCount == 1)
        {
            return new Vector2[] { result };
        }
        else
        {
            float d1 = Vector2.Distance(lineStart, pos1);
            float d2 = Vector2.Distance(lineStart, pos2);
            if (d1 < d2)
            {
                return new Vector2[] { pos1, pos2 };
            }
            else
            {
                return new Vector2[] { pos2, pos1 };
            }
        }
    }


}
