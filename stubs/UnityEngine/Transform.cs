// Stand-in for Unity 4's UnityEngine: Transform (parent, children, paths; a position is the parent's plus the local one).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (m_Destroyed || newParent == m_Parent)
				return;
			if ((object)newParent != null && newParent.IsChildOf(this))
			{
				Debug.LogError("Can't set the parent of " + name + " to one of its own children");
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = m_GameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
			{
				newParent.m_Children.Add(this);
				if (newParent.m_GameObject.m_Asset != m_GameObject.m_Asset)
					Engine.SetAsset(m_GameObject, newParent.m_GameObject.m_Asset);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = m_GameObject.activeInHierarchy;
			if (wasActive != nowActive)
				Engine.HierarchyActiveChanged(m_GameObject, nowActive);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public bool IsChildOf(Transform parent)
		{
			Transform t = this;
			while (t != null)
			{
				if (t == parent)
					return true;
				t = t.m_Parent;
			}
			return false;
		}

		public void DetachChildren()
		{
			Transform[] children = m_Children.ToArray();
			for (int i = 0; i < children.Length; i++)
				children[i].parent = null;
		}

		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform t = this;
			for (int i = 0; i < parts.Length && t != null; i++)
			{
				if (parts[i].Length == 0)
					continue;
				Transform next = t.FindDirectChild(parts[i]);
				if (next == null && t.m_GameObject.m_Placeholder && !t.m_Destroyed)
					next = Placeholders.MakeChild(t.m_GameObject, parts[i]).transform;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		internal Transform FindDirectChild(string childName)
		{
			for (int i = 0; i < m_Children.Count; i++)
			{
				Transform c = m_Children[i];
				if (!c.m_Destroyed && c.m_GameObject.m_Name == childName)
					return c;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		// ---- position, rotation, scale ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			// Unlike Unity, a world position here is only the parents' positions plus the local
			// one; parent rotation and scale are ignored, so local (1,0,0) under a turned parent
			// at (5,0,0) gives (6,0,0).
			get { return m_Parent != null ? m_Parent.position + m_LocalPosition : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? value - m_Parent.position : value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix
		{
			// Translation only, as are TransformPoint and InverseTransformPoint; Unity's versions
			// also apply rotation and scale.
			get { Matrix4x4 m = Matrix4x4.identity; m.m_Translation = position; return m; }
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { Matrix4x4 m = Matrix4x4.identity; m.m_Translation = -position; return m; }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			return this.position + position;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return position - this.position;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public void Translate(Vector3 translation)
		{
			// Adds the offset to the local position unrotated, where Unity's Translate moves along
			// the object's own axes.
			m_LocalPosition += translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}
	}
}
