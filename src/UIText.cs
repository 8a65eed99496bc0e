using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class UIText : Text
{
    /// <summary>
    /// Shared by every label. While it is null, labels keep their current text.
    /// </summary>
    public static Func<string, string> GetLocalization;
    public string key = "";
    protected long _targetNum = 0;
    protected long _currentNum = 0;
    protected Tweener _rollTween;

    /// <summary>
    /// 筹码滚动
    /// </summary>
    /// <param name="currNum">初始分数</param>
    /// <param name="targetNum">目标分数</param>
    /// <param name="distant">时间</param>
    public  void RollNum(long currNum, long targetNum, float distant)
    {
        _currentNum = currNum;
        _targetNum = targetNum;
        // Show the start value at once, before the tween's first update.
        this.text = _currentNum.ToString();

        // A roll still running on this label stops, so only the new one writes the counter.
        _rollTween?.Kill();
        _rollTween = DOTween.To(() => _currentNum, (x) => _currentNum = x, _targetNum, distant).OnUpdate(() =>
        {
            this.text = _currentNum.ToString();

        }).OnComplete(() =>
        {
            // Write the exact target so the roll always ends on it.
            this.text =_targetNum.ToString() ;

        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Reapplies the translation every time the label is enabled.
        ShowLocalization();
    }

    private void ShowLocalization()
    {
        //当key为空或者GetLocalization委托没有被赋值
        if (string.IsNullOrEmpty(key) || GetLocalization == null)
        {
            return;
        }

        text = GetLocalization(key);
    }

    /// <summary>
    /// 多语言动态显示参数
    /// </summary>
    ///<param name="aP">动态参数</param>
    public void SetDynamic(params string[] aP)
    {
        if (GetLocalization == null)
        {
            return;
        }

        // Placeholders {0}, {1}... take aP in order. An index past aP's length throws
        // FormatException.
        text = string.Format(GetLocalization(key), aP);
    }

    /// <summary>
    /// 多语言设置KEY
    /// </summary>
    ///<param name="aKey">多语言KEY</param>
    ///<param name="aRefresh">是否立即刷新</param>
    public void SetKey(string aKey,bool aRefresh=true)
    {
        key = aKey;
        if (aRefresh)
        {
            // With aRefresh false the key is only stored and shows on the next enable.
            ShowLocalization();

        }
    }


}
