// Stand-in for the Unity engine: Transform, a real hierarchy with world values from the parents'.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// The list this transform is ordered in: its parent's children, or the scene's roots (a prefab has none).
		internal List<Transform> Siblings
		{
			get { return _parent != null ? _parent.children : go.isAsset ? new List<Transform> { this } : roots; }
		}

		internal void SetParentRaw(Transform value)
		{
			Siblings.Remove(this);
			_parent = value;
			Siblings.Add(this);
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == _parent)
					return;
				Vector3 p = position, s = lossyScale, ps = value == null ? Vector3.one : value.lossyScale;
				Quaternion r = rotation;
				bool was = go.activeInHierarchy;
				SetParentRaw(value);
				if (value != null && value.go.isAsset)
					EngineHost.MakeAsset(go);
				position = p;
				rotation = r;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				if (was != go.activeInHierarchy)
					go.Activate(!was);
			}
		}

		public int GetSiblingIndex() { return Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings;
			s.Remove(this);
			s.Insert(Math.Clamp(index, 0, s.Count), this);
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>
		/// Scales are multiplied axis by axis, ignoring rotation; Unity derives lossyScale from the
		/// world matrix, so a rotated child under a non-uniformly scaled parent gives other values.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				if (_parent != null)
					s.Scale(_parent.lossyScale);
				return s;
			}
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			position.Scale(localScale);
			position = localRotation * position + localPosition;
			return _parent == null ? position : _parent.TransformPoint(position);
		}

		Vector3 InverseTransformPoint(Vector3 position)
		{
			if (_parent != null)
				position = _parent.InverseTransformPoint(position);
			position = Quaternion.Inverse(localRotation) * (position - localPosition);
			return new Vector3(position.x / localScale.x, position.y / localScale.y, position.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
	}
}
