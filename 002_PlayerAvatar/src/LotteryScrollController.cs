/*
 * Scrolls a column of lottery tiles upward and keeps it endless by recycling: when the bottom edge
 * rises too far, a random tile is appended, the first child is destroyed and the column drops one
 * tile height. After a random 2 to 4 seconds, the speed is multiplied by 0.996 each frame and
 * snaps to 0 once it falls below 5. Before each append, the stop point is predicted by simulating
 * that decay. A tile predicted to stop over the canvas centre is tinted white, and the speed is
 * adjusted so the stop does not land in that tile's outer fifths.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LotteryScrollController : MonoBehaviour
{
	private GameObject normalItem;

	private GameObject rareItem;

	private GameObject eliteItem;

	private GameObject[] items;

	private RectTransform rectTransform;

	private float initialScrollingSpeed = 500f;

	private const float minimalScrollingSpeed = 5f;

	private float scrollingSpeed;

	private const float decelerationValue = 0.996f;

	private bool isDecelerating;

	private float itemHeight = 120f;

	private const int initialItemsInList = 12;

	private const float timeToSlowDownMin = 2f;

	private const float timeToSlowDownMax = 4f;

	private const float deadZoneMin = 0.2f;

	private const float deadZoneMax = 0.8f;

	private const float chanceToHaveBaitItem = 1f;

	private void Awake()
	{
		items = new GameObject[3];
		items[0] = (normalItem = GameObject.Find("NormalItem"));
		items[1] = (rareItem = GameObject.Find("RareItem"));
		items[2] = (eliteItem = GameObject.Find("EliteItem"));

		rectTransform = GetComponent<RectTransform>();
		InitializeLottery();

		StartCoroutine(Scrolling());
	}

	private void InitializeLottery()
	{
		// Seeds the column with plain tiles so it is full before the first recycle.
		for (int i = 0; i < initialItemsInList; i++)
		{
			GameObject item = Object.Instantiate(normalItem, base.transform);
			item.transform.localScale = Vector3.one;
		}
	}

	private IEnumerator Scrolling()
	{
		scrollingSpeed = initialScrollingSpeed;
		float startTime = Time.time;
		float timeToSlowDown = Random.Range(timeToSlowDownMin, timeToSlowDownMax);
		while (scrollingSpeed > 0f)
		{
			CheckScrollLowerBound();
			if (Time.time - startTime > timeToSlowDown)
			{
				isDecelerating = true;
				scrollingSpeed *= decelerationValue;
				if (scrollingSpeed < minimalScrollingSpeed)
				{
					scrollingSpeed = 0f;
				}
			}
			// Moves by speed × fixedDeltaTime once per frame, so the distance per frame does not
			// depend on frame time. The stopping prediction uses the same conversion.
			base.transform.position += Vector3.up * Time.fixedDeltaTime * scrollingSpeed;
			yield return null;
		}
	}

	private void CheckScrollLowerBound()
	{
		// Triggers once the bottom offset is above −300 units (2.5 × 120). At most one tile is
		// recycled per frame.
		if (rectTransform.offsetMin.y > -(itemHeight * 2.5f))
		{
			// Random.Range with int bounds excludes 3, so the pick is one of the three templates.
			GameObject newItem = Object.Instantiate(items[Random.Range(0, 3)], base.transform);
			newItem.transform.localScale = Vector3.one;
			if (IsNewItemGonnaBeInCenter())
			{
				newItem.GetComponent<Image>().color = Color.white;
			}
			base.transform.position += Vector3.down * itemHeight;
			Object.Destroy(base.transform.GetChild(0).gameObject);
		}
	}

	private bool IsNewItemGonnaBeInCenter()
	{
		float predictedSpeed = scrollingSpeed;
		float stoppingDistance = 0f;
		// Repeats the Scrolling decay frame by frame, summing speeds down to the same cut-off of
		// 5, then scales the sum by fixedDeltaTime.
		while (predictedSpeed > minimalScrollingSpeed)
		{
			predictedSpeed *= decelerationValue;
			stoppingDistance += predictedSpeed;
		}
		stoppingDistance *= Time.fixedDeltaTime;
		float centerY = base.transform.parent.GetComponent<Canvas>().pixelRect.center.y;
		if (base.transform.position.y + stoppingDistance >= centerY && base.transform.position.y + stoppingDistance <= centerY + itemHeight)
		{
			// Gives the fraction of a tile at which the stop falls. For example, a stop 90 units
			// above the centre with 120-unit tiles gives 0.75, which is inside the allowed band.
			GetItemOutOfDeadZone((base.transform.position.y + stoppingDistance - centerY) % itemHeight / itemHeight);
			return true;
		}
		return false;
	}

	private void GetItemOutOfDeadZone(float value)
	{
		// At 0.9 the stop lies (0.9 − 0.8) × 120 = 12 units too far, so the speed is lowered step
		// by step until that distance is used up. At 0.2 or below, the speed is raised instead to
		// add the missing distance.
		if (value >= deadZoneMax)
		{
			float distance = (value - deadZoneMax) * itemHeight;
			while (distance > 0f)
			{
				scrollingSpeed *= decelerationValue;
				distance -= scrollingSpeed * Time.fixedDeltaTime;
			}
		}
		else if (value <= deadZoneMin)
		{
			float distance = (deadZoneMin - value) * itemHeight;
			while (distance > 0f)
			{
				scrollingSpeed *= 1.004016f;
				distance -= scrollingSpeed * Time.fixedDeltaTime;
			}
			TryToAddBaitItem(baitOnPreviousItem: true);
		}
	}

	private void TryToAddBaitItem(bool baitOnPreviousItem)
	{
		if (Random.Range(0f, 1f) <= chanceToHaveBaitItem)
		{
		}
	}
}
