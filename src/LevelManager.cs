using UnityEngine;
using DraraTix_Developer;

public class LevelManager : SingletonPattern<LevelManager>
{
	// The player on foot, or the car when Transformed.
	public GameObject PlayerMain;
	public bool Transformed;
	// Enemies left to kill.
	public int Objectives;

	public void OnLevelCheck()
	{
		if (GameManager.Instance.GameStatus == "Loose")
		{
			Debug.Log("Level Failed");
		}
		else if (Objectives <= 0)
		{
			GameManager.Instance.GameStatus = "Win";
			Debug.Log("Level Complete");
		}
	}
}
