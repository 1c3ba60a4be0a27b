/*
 * Animates a loot box chest dropping into its slot, either by a fall, squash and fade-in or by
 * snapping straight to the final state with DropChestImmediately. Every fade step also drives the
 * slot's label and ready indicator through the LootBoxSlot given to SetLootBoxSlotController,
 * which must therefore be called before any fade. Both paths mark the attached inventory record as
 * fallen and save preferences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestOnSlot : MonoBehaviour
{

    public LootBoxType lootBoxType;

    private CanvasGroup canvasGroup;

    private float targetPositionY;
    private Coroutine chestFallingCoroutine;
    private LootBoxSlot slotController;
    private LootBoxInInventory lootBoxInInventory;
    private RectTransform rectTransform;
    /// <summary>
    /// Keeps the landing sound to one play per component, even if the fall is started again.
    /// </summary>
    private bool soundPlayed;

    public LootBoxInInventory LootBoxInInventory { get => lootBoxInInventory; }

    void Awake()
    {
        DefineConnections();
    }

    private void DefineConnections()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetLootBoxSlotController(LootBoxSlot slotController)
    {
        this.slotController = slotController;
    }

    public void SetLootBoxInInventoryData(LootBoxInInventory lootBoxData)
    {
        lootBoxInInventory = lootBoxData;
    }

    public void AnimateChestFalling()
    {
        // Must be read before StartCoroutine, because the coroutine runs up to its first yield at
        // once and lifts the rect on that first step.
        targetPositionY = rectTransform.anchoredPosition.y;

        chestFallingCoroutine = StartCoroutine(ChestFalling());
        StartCoroutine(FadingInChest());

        SaveLootBoxFallingInfo();
    }

    public void StartFadeInChest()
    {
        StartCoroutine(FadingInChest());
    }

    public void DropChestImmediately()
    {
        StopAllCoroutines();
        // When no fall was ever started, the current Y becomes the target so the chest stays where
        // it is; otherwise the recorded landing Y is reused.
        if (chestFallingCoroutine == null) {
            targetPositionY = rectTransform.anchoredPosition.y;
        }

        ChestFallImmediately();
        FadingInChestUpdate(1f);
        SaveLootBoxFallingInfo();
    }

    IEnumerator ChestFalling()
    {
        float speed = 100f;
        float gravity = 9.81f * 3f;

        // Starts 3000 units above the landing Y. Speed grows by gravity times the fixed step on
        // each tick, e.g. with a 0.02 s step it rises from 100 by about 0.59 per tick.
        Vector2 startPosition = rectTransform.anchoredPosition + Vector2.up * 300 * 10;
        GetComponent<RectTransform>().anchoredPosition = startPosition;

        while (true) {
            speed += gravity * Time.fixedDeltaTime;
            rectTransform.anchoredPosition += Vector2.down * speed;

            if (rectTransform.anchoredPosition.y < targetPositionY) {
                if (!soundPlayed) {
                    Singleton<AudioController>.instance.Play("chest_dropdown");
                    soundPlayed = true;
                }
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, targetPositionY);
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        float minScale = 0.9f;
        float maxScale = 1f;

        float currentScale = maxScale;
        float speedScale = 0.5f;

        while (true) {
            // Squashes and then restores the Y scale at 0.5 per second, from 1 down to 0.9 and
            // back, about 0.2 s each way; Max and Min pin the value exactly, so the equality
            // checks end the loops.
            currentScale = Mathf.Max(minScale, currentScale - speedScale * Time.fixedDeltaTime);
            rectTransform.localScale = new Vector3(rectTransform.localScale.x, currentScale);

            if (currentScale == minScale) {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        while (true) {
            currentScale = Mathf.Min(maxScale, currentScale + speedScale * Time.fixedDeltaTime);
            rectTransform.localScale = new Vector3(rectTransform.localScale.x, currentScale);

            if (currentScale == maxScale) {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    private void ChestFallImmediately()
    {
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, targetPositionY);
        rectTransform.localScale = new Vector3(rectTransform.localScale.x, 1f);
    }

    IEnumerator FadingInChest()
    {
        float alpha = 0f;

        while (alpha < 1) {
            // Alpha rises by 5 per second, about 0.1 per 0.02 s step, so the fade lasts roughly
            // 0.2 s; the loop exits once alpha reaches 1 or more.
            alpha += 5f * Time.fixedDeltaTime;

            FadingInChestUpdate(alpha);

            yield return new WaitForFixedUpdate();
        }
    }

    private void FadingInChestUpdate(float value)
    {
        canvasGroup.alpha = value;
        slotController.SetSlotLabelAlpha(value);
        slotController.SetReadyToOpenIndicatorAlpha(value);
    }

    private void SaveLootBoxFallingInfo()
    {
        // Without inventory data, nothing is marked or saved.
        if (lootBoxInInventory != null) {
            lootBoxInInventory.chestHaveFallenOnLog = true;
            Singleton<UserPreferences>.instance.Save();
        }
    }

    public void SetChestAlpha(float alpha)
    {
        canvasGroup.alpha = alpha;
    }
}
