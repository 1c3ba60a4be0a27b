using UnityEngine;

public class ScoreBoard : MonoBehaviour 
{
	bool machBallPanelVisible = false;			// czy baner, informujący o dojściu jednego z graczy do piłki meczowej, wyświetlony na ekranie jest widoczny dla użytkownika
	bool setBallPanelVisible = false;			// czy baner, informujący o dojściu jednego z graczy do piłki setowej, wyświetlony na ekranie jest widoczny dla użytkownika

	[Header("Points controllers")]
	public ScoreBoardPointController leftGameSetPointsController;			// kontroler licznika wygranych setów lub rund w danym meczu dla gracza z lewej strony boiska
	public ScoreBoardPointController leftSmallPointsController;				// kontroler licznika zdobytych aktualnie punktów w danym secie lub rundzie dla gracza z lewej strony boiska
	public ScoreBoardPointController rightSmallPointsController;			// kontroler licznika zdobytych aktualnie punktów w danym secie lub rundzie dla gracza z prawej strony boiska
	public ScoreBoardPointController rightGameSetPointsController;			// kontroler licznika wygranych setów lub rund w danym meczu dla gracza z prawej strony boiska

	[Header("Info panels controllers")]
	public ScoreBoardInfoPanelController setBallInfoPanel;		// kontroler panelu z napisem 'set ball', informującym o dojściu gracza do piłki setowej
	public ScoreBoardInfoPanelController matchBallInfoPanel;	// kontroler panelu z napisem 'match ball', informującym o dojściu gracza do piłki meczowej

	public void SetLeftSmallPoints(int leftSmallPoints, bool isPointImportant) 
	{
		// Font size is picked from both counters so the two small scores always use the same size.
		ManageSmallPointsFontSize(leftSmallPoints, rightSmallPointsController.Points);
		leftSmallPointsController.ChangePoint(true, leftSmallPoints, isPointImportant);
	}

	public void SetRightSmallPoints(int rightSmallPoints, bool isPointImportant) 
	{
		ManageSmallPointsFontSize(leftSmallPointsController.Points, rightSmallPoints);
		rightSmallPointsController.ChangePoint(true, rightSmallPoints, isPointImportant);
	}

	public void SetLeftGameSetPoints(int leftGameSetPoints) 
	{
		leftGameSetPointsController.ChangePoint(false, leftGameSetPoints, false);
	}

	public void SetRightGameSetPoints(int rightGameSetPoints) 
	{
		rightGameSetPointsController.ChangePoint(false, rightGameSetPoints, false);
	}

	public void SetInfoPanelVisible(bool state)
	{
		// Showing or hiding is skipped when the panel is already in that state, so the tween never
		// replays.
		if (state)
			ShowSetBallInfoPanel();
		else
			HideSetBallInfoPanel();
	}

	public void MatchInfoPanelVisible(bool state)
	{
		if (state)
			ShowMatchBallInfoPanel();
		else
			HideMatchBallInfoPanel();
	}

	void ShowSetBallInfoPanel() 
	{
		if (!setBallPanelVisible) 
		{
			setBallInfoPanel.ExposeInfoPanel();
			setBallPanelVisible = true;
		}
	}

	void HideSetBallInfoPanel() 
	{
		if (setBallPanelVisible) 
		{
			setBallInfoPanel.HideInfoPanel();
			setBallPanelVisible = false;
		}
	}

	void ShowMatchBallInfoPanel() 
	{
		if (!machBallPanelVisible) 
		{
			matchBallInfoPanel.ExposeInfoPanel();
			machBallPanelVisible = true;
		}
	}

	void HideMatchBallInfoPanel() 
	{
		if (machBallPanelVisible) 
		{
			matchBallInfoPanel.HideInfoPanel();
			machBallPanelVisible = false;
		}
	}

	private void ManageSmallPointsFontSize(int leftSmallPoints, int rightSmallPoints)
	{
		// Example: 9:12 switches both counters to two-digit size.
		if (leftSmallPoints >= 100 || rightSmallPoints >= 100)
		{
			leftSmallPointsController.PointsFontSizeToSet = ScoreBoardPointController.PointsFontSize.ThreeDigits;
			rightSmallPointsController.PointsFontSizeToSet = ScoreBoardPointController.PointsFontSize.ThreeDigits;
		}
		else if (leftSmallPoints >= 10 || rightSmallPoints >= 10)
		{
			leftSmallPointsController.PointsFontSizeToSet = ScoreBoardPointController.PointsFontSize.TwoDigits;
			rightSmallPointsController.PointsFontSizeToSet = ScoreBoardPointController.PointsFontSize.TwoDigits;
		}
		else
		{
			leftSmallPointsController.PointsFontSizeToSet = ScoreBoardPointController.PointsFontSize.OneDigit;
			rightSmallPointsController.PointsFontSizeToSet = ScoreBoardPointController.PointsFontSize.OneDigit;
		}
	}
}
