/*
 * Plain data holders for cashout and lottery reward progress and for lucky-draw entries; both
 * Progress properties divide current by total as floats.
 */
using System;
using UnityEngine;
namespace Game
{
    public class FinalRewardItemCashoutVO
    {
        public string id;
        public int currentNumber;
        public int totalNumber;
        public int watermelonNumber;

        public float Progress
        {
            get
            {
                // Not clamped: 3 of 4 gives 0.75 and 6 of 4 gives 1.5, and a zero total yields a
                // non-finite float rather than an exception.
                return currentNumber / (float)totalNumber;
            }
        }
    }


    public class FinalRewardItemLotteryVO
    {
        public string id;
        public int currentNumber;
        public int totalNumber;
        public string timestamp;
        public float userMoney;
        public float Progress
        {
            get
            {
                // Capped at 1, so 6 of 4 reports 1 while 3 of 4 reports 0.75.
                return Mathf.Min(currentNumber / (float)totalNumber, 1);
            }
        }
    }

    public class LuckyDrawVO
    {
        public long id;
        public LuckydrawData[] datas;
    }


}
