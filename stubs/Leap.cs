// Stand-in for the Leap Motion device and its SDK: the host sets the frame it sees.
using System;
using System.Collections.Generic;

namespace Leap
{
	// Millimetres; angles in radians.
	public class Vector
	{
		public float x, y, z;
		public Vector(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float Pitch => (float)Math.Atan2(y, -z);
		public float Roll => (float)Math.Atan2(x, -y);
	}

	public class FingerList
	{
		public int Count;
	}

	public class Hand
	{
		public Vector PalmPosition, PalmNormal, Direction;
		public FingerList Fingers;
	}

	public class Frame
	{
		public readonly List<Hand> Hands = new List<Hand>();
	}

	public class Controller
	{
		public static Frame current = new Frame();
		public Frame Frame() => current;
	}
}

public static class LeapExtensions
{
	public static UnityEngine.Vector3 ToUnityScaled(this Leap.Vector v) => new UnityEngine.Vector3(v.x, v.y, -v.z) * 0.02f;
}
