/*
 * Builds parameter rows from a prefab under one RectTransform and clears them by destroying their
 * objects. Resize shrinks all rows by one shared scale so the widest row fits maxWidth.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SkillParamsList : MonoBehaviour
{
    [SerializeField] private UI_SuperPowerParam _superPowerParamPrefab;
    [SerializeField] private RectTransform _paramsRectTransform;
    [SerializeField] private float maxWidth = 540;
    List<UI_SuperPowerParam> _superPowerParams = new List<UI_SuperPowerParam>();

    public void AddParam(string description, float oldValue, float newValue, string unit, bool showNewValue)
    {
        UI_SuperPowerParam newParam = Instantiate(_superPowerParamPrefab, _paramsRectTransform);
        newParam.Initialize(description, oldValue, newValue, unit, showNewValue);

        _superPowerParams.Add(newParam);
    }

    public void ClearList()
    {
        for (int i = _superPowerParams.Count - 1; i >= 0; --i)
        {
            Destroy(_superPowerParams[i].gameObject);
        }
        _superPowerParams.Clear();
    }

    public void Resize()
    {
        // The layout is rebuilt first so each row's width reflects its new text before it is
        // measured.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_paramsRectTransform);

        float maxActualWidth = 0;
        for(int i = 0; i < _superPowerParams.Count; ++i)
        {
            float paramWidth = _superPowerParams[i].GetWidth();
            if(paramWidth > maxActualWidth)
            {
                maxActualWidth = paramWidth;
            }
        }

        float scale = 1;
        if (maxActualWidth > maxWidth)
        {
            // For example, a widest row of 675 with maxWidth 540 gives a scale of 0.8 for every
            // row, while rows no wider than maxWidth keep a scale of 1.
            scale = 1 * maxWidth / maxActualWidth;
        }

        for (int i = 0; i < _superPowerParams.Count; ++i)
        {
            _superPowerParams[i].SetScale(scale);
        }
    }
}
