// Stand-in for Vectrosity's lines: nothing is drawn. A line is its points; Vector fills a line with a
// Catmull-Rom spline through control points (open splines: the game asks for no loop), measures it and
// finds the point at a distance along it.
using UnityEngine;

public enum LineType { Continuous }

public class VectorLine
{
	public Vector3[] points3;

	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
	{
		points3 = points;
	}
}

public static class Vector
{
	public static void MakeSplineInLine(VectorLine line, Vector3[] controlPoints, int segments, bool loop)
	{
		int last = controlPoints.Length - 1;
		for (int n = 0; n <= segments; n++)
		{
			float t = (float)n / segments * last;
			int k = Mathf.Clamp((int)t, 0, last - 1);
			float u = t - k;
			Vector3 p0 = controlPoints[Mathf.Clamp(k - 1, 0, last)], p1 = controlPoints[k], p2 = controlPoints[k + 1], p3 = controlPoints[Mathf.Clamp(k + 2, 0, last)];
			line.points3[n] = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
		}
	}

	public static float GetLineLength(VectorLine line)
	{
		float length = 0;
		for (int n = 1; n < line.points3.Length; n++)
			length += Vector3.Distance(line.points3[n - 1], line.points3[n]);
		return length;
	}

	// Distances before the start or past the end give the line's first or last point.
	public static Vector3 GetLinePoint3D(VectorLine line, float distance)
	{
		Vector3[] p = line.points3;
		for (int n = 1; n < p.Length; n++)
		{
			float part = Vector3.Distance(p[n - 1], p[n]);
			if (distance <= part)
				return Vector3.Lerp(p[n - 1], p[n], part > 0 ? distance / part : 0);
			distance -= part;
		}
		return p[p.Length - 1];
	}
}
