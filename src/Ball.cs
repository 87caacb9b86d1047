/*
 * Keeps the first Ball as Instance; SetNewCharacter replaces the material on this object's
 * MeshRenderer.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	public static Ball Instance;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void SetNewCharacter(Material material)
	{
		GetComponent<MeshRenderer>().material = material;
	}
}
