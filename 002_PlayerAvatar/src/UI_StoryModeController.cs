using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Progress;
using Worlds;
using UnityEngine.U2D;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_StoryModeController : MonoBehaviour
{
    /// <summary>
    /// Sprite name is this prefix plus the world's Theme string.
    /// </summary>
    const string WORLD_ARTWORK = "panel_artwork_world_"; //Префикс файлов для изображения

    [SerializeField] UI_MainMenuWorldPanel _worldPanelPrefab;
    [SerializeField] RectTransform _worldListRect;
    [SerializeField] ScrollRect _worldsScrollRect;
    [SerializeField] UI_GameProgressLabel _gameProgressLabel;


    private CanvasPanelAnimation _panelAnimation;

    [Space(20)]
    [SerializeField] SpriteAtlas _levelsSpritesAtlas; //Спрайт-атлас с изображениями мира


    void Awake () 
    {
        _panelAnimation     = GetComponent<CanvasPanelAnimation>(); //Контроллер анимации панели

        // The same overall count gates world unlocking and is shown on the top label.
        int progress = WorldsProgress.instance.GetOverallProgress(); //Текущий уровень прогресса в игре
        InitializeWorldsPanels(progress); //Инициализация панелей
        _gameProgressLabel.SetGameProgress(progress); //Текст с прогрессом на вехней плашке
    }
   

    ///Инициализация и заполнение панелей информацией о мире
    void InitializeWorldsPanels(int overallWorldsProgress)
    {
        // When the VIP flag is set, every world is shown unlocked regardless of progress.
        bool vipMode = UserPreferences.instance.playerData.vip;

        foreach (WorldData worldData in WorldsManager.instance.GetWorlds()) { //Извлечение данных из каждого инстанса мира в WorldManager
            UI_MainMenuWorldPanel panel = SpawnWorldPanel();
            panel.SetController(this);

            // A world unlocks once the overall progress reaches its UnlockBalls value, inclusive.
            if (vipMode || (worldData.UnlockBalls <= overallWorldsProgress)) { //Показываем элемент когда: 1) VIP-режим или 2) колличество открытых мячом достаточно для разблокировки

                Color onGrayColor   = Color.white;
                // If the string fails to parse, the value stays whatever TryParseHtmlString wrote
                // to the out parameter.
                ColorUtility.TryParseHtmlString(worldData.Color, out onGrayColor); //парсим HTML-строку в цвет Color

                WorldProgress progressData = WorldsProgress.instance.GetWorldProgress(worldData.Id); //Прогресс по мирам пройденыч на текущий момент
                panel.Unlock(worldData.Id, GetSprite(worldData.Theme), onGrayColor, progressData.Progress, worldData.Levels); //Отповление элемента данных

            } else {

                panel.Lock(worldData.Id, worldData.UnlockBalls); //Закрытый элемент, показывает количество мячей для разблокировки
            }            
        }
    }


    void Start () 
    {
        UpdateLayout();       
        // The scroll position is applied a frame later, after the list has been laid out.
        StartCoroutine(UpdateRectPosition());
        _panelAnimation.FadeIn();
    }
   
    IEnumerator UpdateRectPosition()
    {
        yield return null;
        // Restores the saved horizontal scroll, 0..1, kept in player data.
        _worldsScrollRect.horizontalNormalizedPosition = UserPreferences.instance.playerData.worldsListOffset; //Возвращает состояние списка при прокрутке
    }
    
    public void UpdateWorldsOffset()
    {
        // Only written to player data here; nothing in this method saves it.
        UserPreferences.instance.playerData.worldsListOffset = _worldsScrollRect.horizontalNormalizedPosition;
    }


    //Обновление панели информации о мире
    void UpdateLayout()
    {
        // Forces every layout group to rebuild now, so the spawned panels have their sizes before
        // the scroll is restored.
        foreach (LayoutGroup group in GetComponentsInChildren<LayoutGroup>()) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(group.GetComponent<RectTransform>());
        }
    }


    //Инстанс панели мира
    UI_MainMenuWorldPanel SpawnWorldPanel()
    {
        return Instantiate(_worldPanelPrefab, _worldListRect);
    }

    //Подгрузка инстанса спрайта-изображения мира
    Sprite GetSprite(string worldTheme) 
    {
        // Returns null if the atlas has no sprite with that name.
        return _levelsSpritesAtlas.GetSprite(WORLD_ARTWORK + worldTheme);
    }
    

    //Закрытие панели
    internal void HidePanel()
    {
        _panelAnimation.FadeOut();
    }
}
