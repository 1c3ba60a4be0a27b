/*
 * Makes a ball pop into view and then pulse on a loop, and can add a pulsing glow sprite behind
 * it. Awake tweens the scale from 0 to 1. Each scale tween then ends in OnBallApear, which waits 2
 * seconds and grows the ball to minScale. That tween's completion calls BallScaledDown, which
 * eases back to 1 and again ends in OnBallApear, so the cycle repeats until Disable stops every
 * tween on the object. iTween finds the callbacks by their string names, so renaming
 * UpdateBallScale, OnBallApear, BallScaledDown or GlowAlpha breaks the chain without a compile
 * error.
 */
using UnityEngine;

public class BallBouncing : MonoBehaviour
{
	private Ball targetBall;
	/// <summary>
	/// Peak scale of each pulse; the ball goes 1 → 1.3 → 1 every cycle.
	/// </summary>
	private float minScale = 1.3f;

	private GameObject glow;
	private SpriteRenderer glowSpriteRenderer;

	void Awake () 
	{
		targetBall = GetComponent<Ball>();

		if (targetBall == null)
		{
			// Without a Ball there is nothing to scale, so the component removes itself, and the
			// return keeps the intro tween from starting.
			Destroy (this);
			return;
		}
		
		targetBall.Transform.localScale = Vector3.zero;
		iTween.ValueTo (gameObject, iTween.Hash("from", 0, "to", 1, "onupdate", "UpdateBallScale", "time", 0.4f, "oncomplete", "OnBallApear", "easetype", iTween.EaseType.easeOutBack));
	}

	public void Initialize(Sprite glowSprite)
	{
		if(glowSprite == null)
		{
			return;
		}
        GameObject glowGameObject = new GameObject("BallGlow");

        // Reads the ball's own SpriteRenderer so the glow can be ordered relative to it; this
        // needs a SpriteRenderer on the same object.
        SpriteRenderer ballSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        glowGameObject.transform.SetParent(transform);
        glowGameObject.transform.localPosition = Vector3.zero;
        glowGameObject.transform.localScale = Vector3.one * 0.35f;

        SpriteRenderer glowSpriteRend = glowGameObject.gameObject.AddComponent<SpriteRenderer>();
        glowSpriteRend.sprite = glowSprite;
        // One sorting step below the ball, so the glow draws behind it.
        glowSpriteRend.sortingOrder = ballSpriteRenderer.sortingOrder - 1;

        glowSpriteRenderer = glowSpriteRend;

        glow = glowGameObject;

        // The tween lives on the glow object, but onupdatetarget sends GlowAlpha to this object.
        // Alpha ping-pongs between 1 and 0.5 every 0.6 s until the glow is destroyed.
        iTween.ValueTo(glow, iTween.Hash("from", 1f, "to", 0.5f, "time", 0.6f, "onupdate", "GlowAlpha", "looptype", iTween.LoopType.pingPong, "onupdatetarget", gameObject));
    }

    private void GlowAlpha(float value)
	{
        // Guards tween updates that arrive after Disable has cleared the renderer.
        if (glowSpriteRenderer == null)
        {
            return;
        }
		
		glowSpriteRenderer.color = glowSpriteRenderer.color.GetWithAlpha(value);
	}

    private void UpdateBallScale (float value)
	{
		targetBall.Transform.localScale = Vector3.one * value;
	}

    private void BallScaledDown ()
	{
		iTween.ValueTo (gameObject, iTween.Hash("from", minScale, "to", 1f, "onupdate", "UpdateBallScale", "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnBallApear"));
	}

    private void OnBallApear ()
	{
		iTween.ValueTo (gameObject, iTween.Hash("from",1, "to", minScale, "delay", 2f, "onupdate", "UpdateBallScale", "time", 0.2f, "oncomplete", "BallScaledDown"));
	}

    public void Disable()
    {
        iTween.Stop(gameObject);
        targetBall.Transform.localScale = Vector3.one;
        // Unity defers Destroy to the end of the frame, so the glow cleanup below still runs.
        Destroy(this);

		if(glow != null)
		{
            Destroy(glow);
            glow = null;
            glowSpriteRenderer = null;
        }
    }
}
