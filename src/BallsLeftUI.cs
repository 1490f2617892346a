/*
 * Ball-count screen with three icons that is redrawn only in Show, and Reset sets the count back
 * to three without redrawing. A singleton accessor finds the active instance.
 */
using UnityEngine;

public class BallsLeftUI : UIScreen
{
    int visibleBalls = 3;

	public Transform[] balls;

	#region Singleton
	private static BallsLeftUI s_Instance = null;
	public static BallsLeftUI i
	{
		get
		{
			// Instance required for the first time, we look for it
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(BallsLeftUI)) as BallsLeftUI;
				
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one BallsLeftUI in the scene.");
			}
			
			return s_Instance;
		}
	}

	private void OnDisable()
	{
		// Clearing the instance on disable makes the accessor search the scene again later.
		s_Instance = null;
	}

	private void OnEnable()
	{
		s_Instance = this;
	}
	#endregion

	private void UpdateUI()
	{
		// A count of 2 shows icons 0 and 1 and hides icon 2.
		Utilityx.SetVisibility(balls[0], (1 <= visibleBalls));
		Utilityx.SetVisibility(balls[1], (2 <= visibleBalls));
		Utilityx.SetVisibility(balls[2], (3 <= visibleBalls));
	}

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}
	
	public void Reset()
	{
		visibleBalls = 3;
	}
}
