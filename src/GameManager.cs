/*
 * Keeps the first GameManager as Instance; DoPause and DoResume only set the shared
 * GlobalData.isInPause flag.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void DoPause()
	{
		GlobalData.isInPause = true;
	}

	public void DoResume()
	{
		GlobalData.isInPause = false;
	}
}
