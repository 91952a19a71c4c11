/// <summary>
/// Draws the immediate-mode GUI from GameManager state on every OnGUI call. During play it shows
/// lives, plant energy, genesis bomb count and elapsed time in the top-left corner. After game over
/// it shows a centred panel with the finish time and a Retry button that calls GameManager.Restart.
/// </summary>
[System.Serializable]
public class PlayerHUD : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		if (GameManager.Singleton().IsGameOver())
		{
			// Flexible spaces on both sides of the horizontal and vertical groups centre the
			// panel; each Begin call must stay paired with its End call.
			UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.TextArea("GAME OVER");
			UnityEngine.GUILayout.TextArea($"time survived: {GameManager.Singleton().FinishTime()}");
			// Button returns true only in the frame the click happens.
			if (UnityEngine.GUILayout.Button("Retry"))
			{
				GameManager.Singleton().Restart();
			}
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.EndArea();
		}
		else
		{
			UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUILayout.TextArea($"lives : {GameManager.Singleton().LivesRemaining()}   plant energy: {GameManager.Singleton().PlantEnergy()}");
			UnityEngine.GUILayout.TextArea($"genesis bombs: {GameManager.Singleton().GenesisCount()}   time survived: {GameManager.Singleton().GameTime()}");
			UnityEngine.GUILayout.EndVertical();
		}
	}
}
