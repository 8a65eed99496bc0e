using System;
using TMPro;
using DG.Tweening;
using UnityEngine;

namespace Framework
{
public class UITextMeshPro : TextMeshProUGUI
{
    long _targetNum;
    long _currentNum;
    float _targetNumber;
    float _currentNumber;
    Tweener _rollTween;

    public void RollNum(long currNum,long targetNum,float duration)
    {
        _currentNum = currNum;
        _targetNum = targetNum;
        this.text = _currentNum.ToString();
        // OnComplete writes the exact target, so the final text never stops at an intermediate
        // value. A roll still running on this label stops, so only the new one writes the text.
        _rollTween?.Kill();
        _rollTween = DOTween.To(() => _currentNum, x => _currentNum = x, _targetNum, duration)
            .OnUpdate(() => this.text = _currentNum.ToString())
            .OnComplete(() => this.text = _targetNum.ToString());

    }

    /// <summary>
    ///     <para>数字跳动（float类型）</para>
    /// </summary>
    /// <param name="currNum">当前数字</param>
    /// <param name="targetNum">目标数字</param>
    /// <param name="duration">跳动总时间</param>
    public void RollNum(float currNum, float targetNum, float duration)
    {
        _currentNumber = currNum;
        _targetNumber = targetNum;
        // Only the update frames use F2. For example, 1.5 rolling to 3 shows "1.5", then values
        // like "1.73", and ends at "3".
        this.text = _currentNumber.ToString();
        _rollTween?.Kill();
        _rollTween = DOTween.To(() => _currentNumber, x => _currentNumber = x, _targetNumber, duration)
            .OnUpdate(() => this.text = _currentNumber.ToString("F2"))
            .OnComplete(() => this.text = _targetNumber.ToString());
    }

    /// <summary>
    ///  时间的转换
    /// </summary>
    /// <param name="time">秒（格式3为毫秒）</param>
    /// <param name="type">1,只显示秒数。2,只保留分钟和秒钟 3，00:00:00 格式</param>
    public void ToString(long time,int type=2)
    {
        switch (type)
        {
            case 1:
                // Shows only the seconds part, so 75 gives "15".
                this.text = TimeSpan.FromSeconds(time).ToString(@"ss");
                break;
            case 2:
                // Hours are dropped, so 3725 gives "02:05".
                this.text = TimeSpan.FromSeconds(time).ToString(@"mm\:ss");
                break;
            case 3:
                // Here time is in milliseconds and the hours part is always "00". For example,
                // 125000 gives "00:02:05". Any other type leaves the text unchanged.
                this.text = "00:" + TimeSpan.FromMilliseconds(time).ToString(@"mm\:ss");
                break;
            default:
                break;
        }
       
    }
}
}
