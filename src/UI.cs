using UnityEngine;

public class UI : MonoBehaviour
{
	public static UI Instance;

	public GameObject gameOverPrefab;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Hides the current panel and shows this one, which then receives the back key.
	/// </summary>
	public void ActivePanel(GameObject panel)
	{
		if (Navigation.Instance.currentActivePanel != null)
		{
			Navigation.Instance.currentActivePanel.SetActive(false);
		}
		panel.SetActive(true);
		Navigation.Instance.currentActivePanel = panel;
	}
}
