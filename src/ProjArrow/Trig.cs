/*
 * Static 2D helpers for a distance, a full-circle direction angle and a cosine ease.
 */
using System;
using Microsoft.Xna.Framework;

namespace ProjArrow 
{
	public class Trig
	{
		public static float GetDist(Vector2 v1, Vector2 v2)
		{
			return (v2 - v1).Length();
		}
		/// <summary>
		/// Returns radians in [0, 2π) measured from the negative X axis, so axis (-1,-1) gives π/4,
		/// (0,-1) gives π/2, (1,0) gives π and (0,1) gives 3π/2.
		/// </summary>
		public static float GetAngle(Vector2 v1, Vector2 v2)
		{
			float halfCircle = MathHelper.Pi;

			Vector2 axis = new Vector2(v2.X - v1.X, v2.Y - v1.Y);

			if (axis.X == 0)
			{
				if (axis.Y < 0)
					return halfCircle * 0.5f;
				else if (axis.Y > 0)
					return halfCircle * 1.5f;
			}
			if (axis.Y == 0)
			{
				if (axis.X < 0)
					return 0;
				else if (axis.X > 0)
					return halfCircle;
			}

			float angle = (float)Math.Atan(Math.Abs(axis.Y) / Math.Abs(axis.X));

			if (axis.X < 0 || axis.Y > 0)
				angle = halfCircle - angle;

			if (axis.X < 0 || axis.Y < 0)
				angle = halfCircle + angle;

			if (axis.X > 0 || axis.Y < 0)
				angle = halfCircle * 2 - angle;

			if (angle < 0)
				angle += halfCircle * 2;

			return angle;
		}
		/// <summary>
		/// Eases p from 0..1 to 0..1 along a cosine curve, so p 0.5 gives 0.5 and p 1 gives 1.
		/// </summary>
		public static float GetCosProg(float p)
		{
			return (float)Math.Cos(p * 3.14159f) * (-0.5f) + 0.5f;
		}
	}
}
