/*
 * One row in a task list. Init fills the icon, description, progress bar, reward count and button
 * state from a TaskItemData. The button hands the stored data to _TaskCallBack. The isTask flag
 * chooses between per-task progress and wording and the cumulative ones.
 */
using Framework.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameTaskItem : UIBehaviourBase
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private TextMeshProUGUI txt_describe;
        [SerializeField]
        private Image slider;
        [SerializeField]
        private TextMeshProUGUI txt_slider;
        [SerializeField]
        private UIButton btn_task;
        [SerializeField]
        private TextMeshProUGUI txt_task;
        [SerializeField]
        private GameObject btn_obj;
        [SerializeField]
        private GameObject receive_obj;
        [SerializeField]
        private TextMeshProUGUI txt_num;

        private TaskItemData _taskData;

        private int progress;

        public System.Action<TaskItemData> _TaskCallBack;
        public void Init(TaskItemData data, bool isTask = true)
        {
            _taskData = data;
            // Clearing first keeps repeated Init calls from stacking listeners; stacked listeners
            // would fire the callback once per earlier Init.
            btn_task.onClick.RemoveAllListeners();
            // The sprite name is Skill followed by rewardType, e.g. rewardType 2 gives Skill2.
            string iconStr = string.Format("Skill{0}", data.rewardType);
            SpritesUtill.SetSprite(icon, iconStr, SpritesType.CommonAtlas);
            icon.SetNativeSize();
            txt_describe.text = GetDescribe(isTask);
            // A claimed task shows the received marker and hides the button; any other status
            // shows the button.
            receive_obj.SetActive(_taskData.status == TaskManager.TASK_HAS_CLAIMED);
            btn_obj.SetActive(_taskData.status != TaskManager.TASK_HAS_CLAIMED);
            // Uses alreadyNum for the task form and alreadyAllNum for the cumulative form.
            progress = isTask ? _taskData.alreadyNum : _taskData.alreadyAllNum;
            txt_slider.text = string.Format("{0}/{1}", progress, _taskData.tagNum);
            // Float division: 3 of 5 gives 0.6, while a tagNum of 0 yields Infinity or NaN instead
            // of throwing.
            slider.fillAmount = (float)progress / (float)_taskData.tagNum;
            // The button reads claim once progress reaches tagNum and go otherwise; e.g. 5/5 shows
            // claim and 3/5 shows go.
            txt_task.text = progress >= _taskData.tagNum ? "领取" : "前往";
            txt_num.text = string.Format("x{0}", _taskData.rewardNum);
            btn_task.onClick.AddListener(() =>
            {
                // The callback gets _taskData as it is when clicked, not when the listener was
                // added.
                _TaskCallBack?.Invoke(_taskData);
            });
        }
        private void OnTaskEvent()
        {

        }
        public string GetIconName(TaskTag type)
        {
            // None maps to an empty name; every other tag maps to its enum name.
            if (type == TaskTag.None)
                return "";
            return type.ToString();
        }
        private string GetDescribe(bool isTask)
        {
            string result = "";
            // taskTag is stored as an int and cast here, and a value with no case returns an empty
            // string. Each case inserts tagNum in red. isTask true picks the single-task wording
            // and false picks the cumulative wording.
            switch ((TaskTag)_taskData.taskTag)
            {
                case TaskTag.Melon:
                    if (isTask)
                    {
                        result = string.Format("合成<color=red>{0}</color>个大西瓜", _taskData.tagNum);
                    }
                    else
                    {
                        result = string.Format("累计合成<color=red>{0}</color>个大西瓜", _taskData.tagNum);
                    }
                    break;
                case TaskTag.LuckyDraw:
                    if (isTask)
                    {
                        result = string.Format("启动抽奖转盘<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    else
                    {
                        result = string.Format("累计抽取幸运转盘<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    break;
                case TaskTag.RedPacket:
                    if (isTask)
                    {
                        result = string.Format("领取定时红包<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    else
                    {
                        result = string.Format("累计领取在线红包<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    break;
                case TaskTag.UseItem:
                    if (isTask)
                    {
                        result = string.Format("使用<color=red>{0}</color>次道具", _taskData.tagNum);
                    }
                    else
                    {
                        result = string.Format("累计使用道具<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    break;
                case TaskTag.WatchRV:
                    if (isTask)
                    {
                        result = string.Format("今日累计观看广告<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    else
                    {
                        result = string.Format("累计观看广告<color=red>{0}</color>次", _taskData.tagNum);
                    }
                    break;
            }
            return result;
        }
    }
}
