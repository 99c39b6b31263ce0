// Stand-in for the Unity engine: the transform hierarchy. Plain: a child's position is its
// parent's plus its local one, and rotation is an angle about z added down the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		float localAngle;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		// Keeps the world position, as Unity does.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			float worldAngle = Angle;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
			Angle = worldAngle;
		}

		/// <summary>
		/// Here a root transform gives index 0 and is left in place by SetSiblingIndex, whereas
		/// Unity orders root transforms among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		float Angle
		{
			get { return parentTransform == null ? localAngle : parentTransform.Angle + localAngle; }
			set { localAngle = parentTransform == null ? value : value - parentTransform.Angle; }
		}

		public Vector3 localEulerAngles { get { return new Vector3(0, 0, Normalized(localAngle)); } set { localAngle = value.z; } }
		public Vector3 eulerAngles { get { return new Vector3(0, 0, Normalized(Angle)); } set { Angle = value.z; } }
		public Quaternion rotation { get { return Quaternion.Euler(0, 0, Angle); } set { Angle = value.eulerAngles.z; } }

		static float Normalized(float degrees) { return ((degrees % 360) + 360) % 360; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// In this stub this is just localPosition; in Unity it is measured from the anchors and
		/// pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
