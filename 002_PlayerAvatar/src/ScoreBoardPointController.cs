/*
 * Shows one score number on a scoreboard Text and swaps it with an animation. ChangePoint stores
 * the requested value and importance, then asks the ScoreBoardPointAnimator on the same object to
 * fade the old number out, handing it one of the two setup methods. That setup writes the new
 * number and calls FadeInPoint. Small points also restyle size and color from the stored
 * importance and PointsFontSizeToSet, while set points keep the current style.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoardPointController : MonoBehaviour {
    private Color importantPointColor;
    /// <summary>
    /// Indexed by PointsFontSize cast to int: OneDigit uses 68 here or 75 when important, and
    /// ThreeDigits uses 38 or 43.
    /// </summary>
    private readonly int[] normalPointFontSizes = {68, 60, 38};
    private Color normalPointColor;
    private readonly int[] importantPointFontSizes = {75, 65, 43};
    private ScoreBoardPointAnimator scoreBoardPointAnimator;
    private Text pointsTextComponent;
    private int points;
    private int pointToSet;
    private bool isPointImportant;
    private PointsFontSize pointsFontSizeToSet;

    public int Points => points;

    public PointsFontSize PointsFontSizeToSet {
        set => pointsFontSizeToSet = value;
    }

    void Awake(){
        pointsTextComponent = GetComponent<Text>();
        scoreBoardPointAnimator = GetComponent<ScoreBoardPointAnimator>();

        ColorUtility.TryParseHtmlString("#1E1C57", out normalPointColor);
        ColorUtility.TryParseHtmlString("#FA541F", out importantPointColor);
    }

    public void ChangePoint(bool isSmallPoint, int pointToSet, bool isPointImportant = false) {
        // A repeated request with the same value and importance starts no animation; since the
        // fields start at 0 and false, a first call for 0 that is not important also returns here.
        if (this.pointToSet == pointToSet && this.isPointImportant == isPointImportant)
        {
            return;
        }
        
        this.pointToSet = pointToSet;
        this.isPointImportant = isPointImportant;
        
        if (isSmallPoint)
        {
            scoreBoardPointAnimator.FadeOutPoint(SmallPointsSetup);
            return;
        }
        
        scoreBoardPointAnimator.FadeOutPoint(GameSetPointsSetup);
    }

    private void SmallPointsSetup()
    {
        // Set points skip the font size and color steps below, so they keep whatever style the
        // Text already has.
        points = pointToSet;
        pointsTextComponent.text = points.ToString();
        SetFontSize();
        SetPointImportance();
        scoreBoardPointAnimator.FadeInPoint();
    }

    private void GameSetPointsSetup() {
        points = pointToSet;
        pointsTextComponent.text = points.ToString();
        scoreBoardPointAnimator.FadeInPoint();
    }

    void SetPointImportance() {
        if (isPointImportant)
        {
            pointsTextComponent.color = importantPointColor;
            return;
        }

        pointsTextComponent.color = normalPointColor;
    }

    void SetFontSize() {
        if (isPointImportant)
        {
            pointsTextComponent.fontSize = importantPointFontSizes[(int) pointsFontSizeToSet];
            return;
        }
        
        pointsTextComponent.fontSize = normalPointFontSizes[(int) pointsFontSizeToSet];
    }
    
    public enum PointsFontSize {
        OneDigit, TwoDigits, ThreeDigits
    }
}
