using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour
{
	public static UIGameOver Instance;

	public GameObject
		UIGetCoinWithVideo,
		UICoinBox,
		UICharacterGiftBox;

	public ParticleSystem coinParticle;

	public Text UIGameOverScore;
	public Text UIBestScore;

	void OnEnable()
	{
		Instance = this;
		// Filled on every show, so coming back from a gift shows only the offers left.
		ScoreManager.Instance.SetScoreToGameOverUI();
		IncentiveService.Instance.CheckOffer();
	}

	void OnDisable()
	{
		Instance = null;
	}
}
