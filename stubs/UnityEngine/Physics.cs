// Stand-in for Unity 4's physics, a toy: each fixed step a Rigidbody that is not frozen takes its
// forces and the motor torque of the wheels in its hierarchy as a push along its forward, turns by the
// wheels' steer angle in proportion to speed, keeps its velocity along its heading and moves. Colliders
// are boxes; new overlaps send OnTriggerEnter or OnCollisionEnter. Raycasts test the same boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		public bool useGravity = true;
		[NonSerialized] Vector3 force;

		/// <summary>
		/// ForceMode is ignored in this stub: every mode just adds to the push used in the next
		/// step, whereas Unity treats Force, Impulse, VelocityChange and Acceleration differently.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { this.force += force; }

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

		// degrees of turn per second, per degree of steer and unit of speed
		const float turnRate = 0.5f;

		/// <summary>
		/// useGravity and centerOfMass are never read here, and only FreezeAll stops the body,
		/// whereas Unity applies gravity and honors each constraint flag on its own axis.
		/// </summary>
		internal void Step(float dt) {
			Vector3 push = force;
			force = Vector3.zero;
			if (constraints == RigidbodyConstraints.FreezeAll) {
				velocity = Vector3.zero;
				return;
			}
			Transform t = transform;
			float drive = Vector3.Dot(push, t.forward), steer = 0f;
			foreach (WheelCollider wheel in GetComponentsInChildren<WheelCollider>()) {
				drive += wheel.motorTorque / wheel.radius;
				if (Mathf.Abs(wheel.steerAngle) > Mathf.Abs(steer))
					steer = wheel.steerAngle;
			}
			float speed = Vector3.Dot(velocity, t.forward) + drive / mass * dt;
			t.rotation = Quaternion.AngleAxis(steer * speed * dt * turnRate, Vector3.up) * t.rotation;
			velocity = t.forward * speed;
			t.position = t.position + velocity * dt;
		}
	}

	public class Collider : Component {
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
						new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f))));
				return b;
			}
		}
	}

	// takes no part in overlaps: its torque and steer angle drive the Rigidbody above it
	public class WheelCollider : Collider {
		public float motorTorque;
		public float steerAngle;
		public float radius = 0.5f;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public Rigidbody rigidbody;
		public Transform transform;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName) {
			int layer;
			return Host.layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public static class Physics {
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		static HashSet<long> touching = new HashSet<long>();

		internal static void Reset() {
			ignoredLayers.Clear();
			touching.Clear();
		}

		/// <summary>
		/// Passing ignore as false does nothing in this stub, while Unity turns collision between
		/// the two layers back on.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (ignore) {
				ignoredLayers.Add(layer1 * 32 + layer2);
				ignoredLayers.Add(layer2 * 32 + layer1);
			}
		}

		static List<Collider> Colliders() {
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && !(c is WheelCollider) && !c.destroyed)
							found.Add((Collider)c);
			return found;
		}

		// the Rigidbody at t or the nearest one above it
		static Rigidbody Body(Transform t) {
			for (; t != null; t = t.parent) {
				Rigidbody body = t.GetComponent<Rigidbody>();
				if (body != null)
					return body;
			}
			return null;
		}

		static bool Above(Transform upper, Transform lower) {
			for (Transform t = lower.parent; t != null; t = t.parent)
				if (t == upper)
					return true;
			return false;
		}

		internal static void Step(float dt) {
			foreach (GameObject go in Host.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) {
					Rigidbody body = go.GetComponent<Rigidbody>();
					// a body under another body rides along with it
					if (body != null && Body(go.transform.parent) == null)
						body.Step(dt);
				}
			List<Collider> colliders = Colliders();
			Rigidbody[] bodies = colliders.ConvertAll(c => Body(c.transform)).ToArray();
			Bounds[] bounds = colliders.ConvertAll(c => c.bounds).ToArray();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = bodies[i], bodyB = bodies[j];
					if (bodyA == null && bodyB == null || ignoredLayers.Contains(a.gameObject.layer * 32 + b.gameObject.layer))
						continue;
					if (bodyA != null && bodyB != null && (bodyA == bodyB || Above(bodyA.transform, bodyB.transform) || Above(bodyB.transform, bodyA.transform)))
						continue;
					Bounds ba = bounds[i], bb = bounds[j];
					Vector3 low = Vector3.Max(ba.min, bb.min), high = Vector3.Min(ba.max, bb.max);
					if (low.x >= high.x || low.y >= high.y || low.z >= high.z)
						continue;
					long key = (long)a.GetInstanceID() << 32 | (uint)b.GetInstanceID();
					now.Add(key);
					if (touching.Contains(key))
						continue;
					Vector3 point = (low + high) * 0.5f;
					bool trigger = a.isTrigger || b.isTrigger;
					Deliver(a, bodyA, b, bodyB, trigger, point);
					Deliver(b, bodyB, a, bodyA, trigger, point);
				}
			touching = now;
		}

		/// <summary>
		/// Only Enter messages are sent in this stub; Unity also sends the Stay and Exit messages.
		/// </summary>
		static void Deliver(Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, bool trigger, Vector3 point) {
			object message = other;
			if (!trigger)
				message = new Collision { collider = other, rigidbody = otherBody, transform = otherBody != null ? otherBody.transform : other.transform,
					contacts = new[] { new ContactPoint { point = point } } };
			string name = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			self.gameObject.SendMessage(name, message, SendMessageOptions.DontRequireReceiver);
			if (selfBody != null && selfBody.gameObject != self.gameObject)
				selfBody.gameObject.SendMessage(name, message, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in Colliders()) {
				float distance;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.IntersectRay(ray, out distance) && distance <= maxDistance
						&& (!hit || distance < hitInfo.distance)) {
					hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
					hit = true;
				}
			}
			return hit;
		}
	}
}
