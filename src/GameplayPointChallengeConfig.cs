/*
 * Inspector-set point challenge: the score it needs, the coins it pays and the medal it awards.
 */
using UnityEngine;

public class GameplayPointChallengeConfig : MonoBehaviour {
	/// <summary>
	/// Declaration order sets the ranking that AwardMedals compares, with None lowest and Baller
	/// highest.
	/// </summary>
	public enum MedalCategory {
		None,
		Bronze,
		Silver,
		Gold,
		Baller
	}

	public MedalCategory Medal {
		get { return medal; }
	}

	public float ScoreRequirement {
		get { return scoreRequirement; }
	}

	public float CoinReward {
		get { return coinReward; }
	}

	[SerializeField]private MedalCategory medal;
	[SerializeField]private float scoreRequirement;
	[SerializeField]private float coinReward;
}
