// Stand-in for the Unity engine: plain axis-aligned physics for colliders, triggers and the
// character controller.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		const float Skin = 1e-4f;

		public bool enabled = true;
		public bool isTrigger;

		internal abstract Vector3 Size { get; }
		internal abstract Vector3 Center { get; }

		// The box in world space: size and center scaled by the transform's localScale.
		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.localScale, size = Size, center = Center;
			Vector3 half = new Vector3(size.x * s.x / 2, size.y * s.y / 2, size.z * s.z / 2);
			Vector3 mid = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			min = mid - half;
			max = mid + half;
		}

		// Touching boxes do not overlap.
		internal bool Overlaps(Collider other)
		{
			Box(out Vector3 a0, out Vector3 a1);
			other.Box(out Vector3 b0, out Vector3 b1);
			for(int i = 0; i < 3; i++)
				if(a0[i] >= b1[i] - Skin || a1[i] <= b0[i] + Skin)
					return false;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Size { get { return size; } }
		internal override Vector3 Center { get { return center; } }
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject;
		public Vector3 normal;
	}

	public class CharacterController : Collider
	{
		public float height = 2;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;
		public Vector3 center;
		public bool isGrounded { get; private set; }
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
		internal override Vector3 Center { get { return center; } }

		/// <summary>
		/// Moves one axis at a time, stopped by the solid colliders of other objects. A collider
		/// that the controller already overlaps does not stop it, but one whose top lies below the
		/// controller's middle lifts it on top first. Sideways, a top within stepOffset of the
		/// controller's bottom is stepped onto.
		/// </summary>
		public void Move(Vector3 motion)
		{
			List<Collider> solids = Engine.All<Collider>().Where(c => c.enabled && !c.isTrigger && c.gameObject != gameObject).ToList();
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			foreach(Collider s in solids.Where(Overlaps))
			{
				Box(out Vector3 min, out Vector3 max);
				s.Box(out Vector3 s0, out Vector3 s1);
				if(s1.y < (min.y + max.y) / 2)
					transform.position += new Vector3(0, s1.y - min.y, 0);
			}
			isGrounded = false;
			for(int axis = 0; axis < 3; axis++)
			{
				if(motion[axis] == 0)
					continue;
				List<Collider> inside = solids.Where(Overlaps).ToList();
				Vector3 p = transform.position;
				p[axis] += motion[axis];
				transform.position = p;
				foreach(Collider s in solids.Except(inside))
				{
					if(!Overlaps(s))
						continue;
					Box(out Vector3 min, out Vector3 max);
					s.Box(out Vector3 s0, out Vector3 s1);
					if(axis != 1 && s1.y - min.y <= stepOffset)
					{
						transform.position += new Vector3(0, s1.y - min.y, 0);
						continue;
					}
					p = transform.position;
					p[axis] += motion[axis] > 0 ? s0[axis] - max[axis] : s1[axis] - min[axis];
					transform.position = p;
					Vector3 normal = new Vector3(0, 0, 0);
					normal[axis] = motion[axis] > 0 ? -1 : 1;
					hits.Add(new ControllerColliderHit { gameObject = s.gameObject, normal = normal });
					if(axis == 1 && motion.y < 0)
						isGrounded = true;
				}
			}
			foreach(ControllerColliderHit hit in hits)
				Engine.Send(gameObject, "OnControllerColliderHit", hit);
		}
	}

	public class Rigidbody : Component
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public static partial class Engine
	{
		static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		// Enter and exit for every pair of colliders, at least one a trigger, that start or stop
		// overlapping; a destroyed or disabled collider overlaps nothing.
		static void Triggers()
		{
			List<Collider> live = All<Collider>().Where(c => c.enabled).OrderBy(c => c.id).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < live.Count; i++)
				for(int j = i + 1; j < live.Count; j++)
					if((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
						now.Add((live[i], live[j]));
			foreach((Collider a, Collider b) in now.Except(s_touching).ToList())
			{
				Send(a.gameObject, "OnTriggerEnter", b);
				Send(b.gameObject, "OnTriggerEnter", a);
			}
			foreach((Collider a, Collider b) in s_touching.Except(now).ToList())
			{
				Send(a.gameObject, "OnTriggerExit", b);
				Send(b.gameObject, "OnTriggerExit", a);
			}
			s_touching.Clear();
			s_touching.UnionWith(now);
		}
	}
}
