/*
 * Parents indicator nodes and each LateUpdate sets every live node to its actualPos shifted 200
 * plus its index along z.
 */
using System.Collections.Generic;
using UnityEngine;

public class IndicatorHolder : MonoBehaviour
{
	const float BASE_Z_DEPTH = 200;

	readonly List<Node> nodes = new List<Node>();

	public void AddNode(Node node)
	{
		node.transform.parent = this.transform;

		this.nodes.Add (node);
	}

	void LateUpdate()
	{
		// Mathf.Sign returns 1 for zero, so even seconds give +1, odd −1, flipping node order each
		// second.
		var depthDir = Mathf.Sign(-(Mathf.FloorToInt(Time.time) % 2));

		var count = this.nodes.Count;
		for (var i = 0; i < count; ++i)
		{
			var node = this.nodes [i];
			if (node)
			{
				var pos = node.actualPos;
				pos.z += BASE_Z_DEPTH + i * depthDir;
				node.transform.position = pos;
			}
		}
	}

	public abstract class Node : MonoBehaviour
	{
		public abstract Vector3 actualPos { get; }
	}
}
