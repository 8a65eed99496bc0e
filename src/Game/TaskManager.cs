/*
 * Builds daily-task and achievement entries from the game config and derives each entry's progress
 * and status from the player manager's counters and stored claim flags. It also keeps a red-dot
 * flag that is true while any entry can be claimed. Init must run first: it caches the player
 * manager and config, builds the lists and computes the flag. The action hooks and claim paths
 * call RefreshStatus, which recomputes every entry. Claiming stores the claim in the player
 * manager before refreshing, so the claimed state survives the recomputation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Framework;
namespace Game
{
	public class TaskManager : IClose
	{
		/// <summary>
		/// 已经领取奖励
		/// </summary>
		public const int TASK_HAS_CLAIMED = 1;
		/// <summary>
		/// 可领取奖励
		/// </summary>
		public const int TASK_CAN_CLAIM = 2;
		/// <summary>
		/// 正在进行中
		/// </summary>
		public const int TASK_ON_GOING = 0;
		
		private TaskConfig _config;

		private TaskListData _taskListData;

		/// <summary>
		/// Set to false in Init and not changed anywhere else in this class.
		/// </summary>
		private bool _withdrawProgressEnabled;

		/// <summary>
		/// True after RefreshStatus when at least one entry has status TASK_CAN_CLAIM; read through
		/// HasNewTask.
		/// </summary>
		private bool _hasRedDot;

		public TaskConfig Config
		{
			get
			{
				return _config;
			}
		}

		public TaskListData TaskList
		{
			get
			{
				// BuildTaskData reads _config and _playerManager, so this lazy build works only
				// once those are set.
				if(_taskListData == null)
				{
					BuildTaskData();
				}
				return _taskListData;
			}
		} 

		public bool ShowWithdrawProgress
		{
			get
			{
				return _withdrawProgressEnabled;
			}
		}

		private PlayerManager _playerManager;
		public void Init()
		{
			_playerManager = GameSystem._PlayerManager;
			_config = XSingletonSO<Config.GameConfig>.Instance.TaskConfig;
			_withdrawProgressEnabled = false;
			_hasRedDot = false;
			// Order matters: BuildTaskData needs the cached manager and config, and only
			// RefreshStatus sets _hasRedDot.
			BuildTaskData();
			RefreshStatus();
		}

		public override void OnClose() { }

		/// <summary>
		/// 构造每日任务和成就数据
		/// </summary>
		private void BuildTaskData()
		{
			// Replaces the whole TaskListData, so references held to the old arrays stop receiving
			// status updates.
			_taskListData = new TaskListData();
			var i = 0;
			var achievementList = _config.achievements;
			var achievementLen = achievementList.Length;
			var achievementObjList = new List<TaskItemData>(achievementLen);
			for(; i < achievementLen; i++)
			{
				var item = achievementList[i];
                var itemData = new TaskItemData
                {
                    taskId = item.taskId,
                    taskTag = item.taskType,
                    tagNum = item.taskNum,
                    rewardType = item.rewardType,
                    rewardNum = item.rewardNum
                };
                // Each achievement's progress and status are computed as it is built, from the
                // achievement counter for its tag.
                UpdateAchievementData(itemData);
                achievementObjList.Add(itemData);
			}

			_taskListData.achievementList = achievementObjList.ToArray();

			i = 0;
			var taskList = _config.dailyTasks;
			var taskLen = taskList.Length;
			var taskObjList = new List<TaskItemData>(taskLen);
			for(; i < taskLen; i++)
			{
				var item = taskList[i];
                var itemData = new TaskItemData
                {
                    taskId = item.taskId,
                    taskTag = item.taskType,
                    tagNum = item.taskNum,
                    rewardType = item.rewardType,
                    rewardNum = item.rewardNum
                };
                // Daily entries read the daily counter instead of the achievement counter.
                UpdateDailyTaskData(itemData);
                taskObjList.Add(itemData);
			}

			_taskListData.taskList = taskObjList.ToArray();
		}

		/// <summary>
		/// 更新每日任务数据
		/// </summary>
		private void UpdateDailyTaskData(TaskItemData data)
		{
			var count = GetDailyTaskCount(data.taskTag);
			UpdateTaskNum(data, count);
		}

		/// <summary>
		/// 更新成就任务数据
		/// </summary>
		private void UpdateAchievementData(TaskItemData data)
		{
			var count = GetAchievementCount(data.taskTag);
			UpdateTaskNum(data, count);
		}

		private void UpdateTaskNum(TaskItemData data, int actionNum)
		{
			// Progress is capped at the target: with target 5 and 7 actions, both progress fields
			// store 5.
			var num = Mathf.Min(actionNum, data.tagNum);
			data.alreadyNum = data.alreadyAllNum = num;
			var status = TASK_ON_GOING;
			// A stored claim wins over completion, so a claimed entry stays TASK_HAS_CLAIMED even
			// when its count still meets the target. Otherwise, reaching tagNum gives
			// TASK_CAN_CLAIM and anything less gives TASK_ON_GOING.
			if(HasTaskClaimed(data.taskId))
			{
				status = TASK_HAS_CLAIMED;
			}
			else if(actionNum >= data.tagNum)
			{
				status = TASK_CAN_CLAIM;
			}
			data.status = status;
		}

		/// <summary>
		/// 获取每日任务数据
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public TaskItemData GetDailyTaskData(TaskTag type)
		{
			// Returns the first daily entry with a matching tag, or null when none matches; the
			// lists must already be built.
			return _taskListData.taskList.FirstOrDefault(d => d.taskTag == (int)type);
		}

		/// <summary>
		/// 更据id获取每日任务数据
		/// </summary>
		/// <param name="taskId"></param>
		/// <returns></returns>
		public TaskItemData GetDailyTaskDataById(int taskId)
		{
			// Id lookup over daily tasks only; an id that belongs to an achievement returns null
			// here.
			return _taskListData.taskList.FirstOrDefault(d => d.taskId == taskId);
		}

		/// <summary>
		/// 获取成就数据
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public TaskItemData GetAchievementData(TaskTag type)
		{
			// Same lookup over achievements; returns null when no entry has the tag.
			return _taskListData.achievementList.FirstOrDefault(d => d.taskTag == (int)type);
		}

		/// <summary>
		/// 根据Id获取成就数据
		/// </summary>
		/// <param name="taskId"></param>
		/// <returns></returns>
		public TaskItemData GetAchievementById(int taskId)
		{
			return _taskListData.achievementList.FirstOrDefault(d => d.taskId == taskId);
		}

		/// <summary>
		/// 成就动作
		/// </summary>
		/// <param name="type"></param>
		/// <param name="num"></param>
		public void OnAchievement(TaskTag type, int num = 1)
		{
			// Recomputes every entry and the red-dot flag from the player manager's current
			// counters.
			RefreshStatus();
		}

		/// <summary>
		/// 每日任务动作
		/// </summary>
		/// <param name="type"></param>
		/// <param name="num"></param>
		public void OnTask(TaskTag type, int num = 1)
		{
			RefreshStatus();
		}

		/// <summary>
		/// 是否领取了任务奖励
		/// </summary>
		/// <param name="taskId"></param>
		/// <returns></returns>
		public bool IsTaskClaimed(int taskId)
		{
			return _playerManager.GetLocalTaskClaimed(taskId);
		}

		#region 任务或成就 行为数据
		
		/// <summary>
		/// 获取每日任务的当前数量
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public int GetDailyTaskCount(TaskTag type)
		{
			// Live counter from the player manager; entries keep a copy that changes only on
			// RefreshStatus.
			return _playerManager.GetDailyTaskNumber(type);
		}

		/// <summary>
		/// 获取每日任务的当前数量
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		public int GetDailyTaskCount(int tag)
		{
			// Lets config tags stored as int reach the TaskTag-based counter.
			return GetDailyTaskCount((TaskTag)tag);
		}

		/// <summary>
		/// 获取成就的当前数量
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public int GetAchievementCount(TaskTag type)
		{
			return _playerManager.GetAchievementNumber(type);
		}

		/// <summary>
		/// 获取成就的当前数量
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		public int GetAchievementCount(int tag)
		{
			return GetAchievementCount((TaskTag)tag);
		}

		#endregion
		
		/// <summary>
		/// 是否已经领取了任务奖励
		/// </summary>
		/// <param name="taskId"></param>
		/// <returns></returns>
		public bool HasTaskClaimed(int taskId)
		{
			return _playerManager.GetLocalTaskClaimed(taskId);
		}

		/// <summary>
		/// 设置任务为已领取奖励
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="claimed"></param>
		/// <returns></returns>
		public bool SetTaskClaimed(int taskId, bool claimed = true)
		{
			// Only writes the stored flag; entry statuses change on the next RefreshStatus.
			return _playerManager.SetLocalTaskClaimed(taskId, claimed);
		}

		/// <summary>
		/// 计算最新的任务和成就的完成状态
		/// </summary>
		public void RefreshStatus()
		{
			// Cleared first and then set by any claimable entry in either list, so it reflects
			// only the current pass.
			_hasRedDot = false;
			var achievementList = _taskListData.achievementList;
			foreach(var item in achievementList)
			{
				UpdateAchievementData(item);
				if(item.status == TASK_CAN_CLAIM)
				{
					_hasRedDot = true;
				}
			}
			var taskList = _taskListData.taskList;
			foreach(var item in taskList)
			{
				UpdateDailyTaskData(item);
				if(item.status == TASK_CAN_CLAIM)
				{
					_hasRedDot = true;
				}
			}
			Debugger.Log($"_hasRedDot: {_hasRedDot}");
		}

		/// <summary>
		/// 是否有新的任务或成就已经完成
		/// </summary>
		/// <returns></returns>
		public bool HasNewTask()
		{
			return _hasRedDot;
		}

		/// <summary>
		/// 获取每日任务奖励
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="callback"></param>
		public void GetTaskReward(int taskId, Action<TaskRewardData> callback)
		{
			// Only daily tasks are searched; an unknown id logs a message and the callback is
			// never invoked.
			var data = GetDailyTaskDataById(taskId);
			if(data != null)
			{
				GetLocalReward(data, callback);
			}
			else
			{
				Debugger.Log($"Can't find Task Data: {taskId}");
			}
		}

		/// <summary>
		/// 获取成就奖励
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="callback"></param>
		public void GetAchievementReward(int taskId, Action<TaskRewardData> callback)
		{
			// Achievement ids are looked up on their own; an unknown id logs a message and skips
			// the callback.
			var data = GetAchievementById(taskId);
			if(data != null)
			{
				GetLocalReward(data, callback);
			}
			else
			{
				Debugger.Log($"Can't find Achievement Data: {taskId}");
			}
		}

		private void GetLocalReward(TaskItemData data, Action<TaskRewardData> callback)
		{
			var reward = TaskRewardData.GetLocalReward(data.rewardType, data.rewardNum);
			// The claim is stored before RefreshStatus because the refresh recomputes status from
			// the stored flag and would otherwise undo the status set below.
			_playerManager.SetLocalTaskClaimed(data.taskId, true); 
			data.status = TaskManager.TASK_HAS_CLAIMED;
			RefreshStatus();
            // Runs after the refresh, so the callback sees the updated statuses and red-dot state.
            callback?.Invoke(reward);
		}
	}
}
