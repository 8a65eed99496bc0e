/*
 * Serializable data shapes for tasks: TaskConfig groups achievement and daily task definitions,
 * each TaskConfigItem stores its IDs and counts as plain ints, and UserActionVO pairs a task tag
 * with a count and a total.
 */
namespace Game
{
    /// <summary>
    /// 用户行为模型
    /// </summary>
    [System.Serializable]
    public class UserActionVO
    {
        public TaskTag taskTag;
        public int num;
        public int totalNum;

        public UserActionVO(TaskTag type, int num = 0, int totalNum = 0)
        {
            this.taskTag = type;
            this.num = num;
            this.totalNum = totalNum;
        }

        /// <summary>
        /// Leaves taskTag at the enum's default value and both counts at 0.
        /// </summary>
        public UserActionVO()
        {
        }
    }
    
    [System.Serializable]
    public class TaskConfig
    {
        public TaskConfigItem[] achievements;
        public TaskConfigItem[] dailyTasks;
    }
    
    [System.Serializable]
    public class TaskConfigItem
    {
        //任务id
        public int taskId;
        //奖励类型
        public int rewardType;
        //奖励数量
        public int rewardNum;
        //任务类型
        public int taskType;
        //任务累计数目
        public int taskNum;

        /// <summary>
        /// Casts the raw int without validation, so a value outside TaskTag's declared members
        /// passes through unchanged; RewardType below does the same with TaskRewardType.
        /// </summary>
        public TaskTag TaskType => (TaskTag)taskType;

        public TaskRewardType RewardType => (TaskRewardType)rewardType;
    }
}
