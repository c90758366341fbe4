/*
 * Adds a Main component to this object if Main.self is still null.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	private void Awake()
	{
		if (Main.self == null)
		{
			base.gameObject.AddComponent<Main>();
		}
	}
}
