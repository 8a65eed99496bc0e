/*
 * Defines the ids and action values of a small state machine, and a base state that a FSMSystem
 * owns. Each FSMState keeps its own id and a table that maps a target state id to the FSMStateEnum
 * for that transition. AddChangeState fills the table, DeleteTargetState removes entries and
 * GetChangeTargetState reads them, and all three log instead of throwing on bad input. The four
 * virtual hooks have empty bodies, so a subclass overrides only the ones it needs and the rest do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Sound;
using Framework.UI;
using UnityEngine.UI;

namespace Framework.FSMState
{
    //状态机的状态枚举id
    public enum FSMStateS_ID
    {
        /// <summary>
        /// AddChangeState refuses None, so it never becomes a key of a state's transition table.
        /// </summary>
        None = 0,
        IDEALSTATE_ID = 1,
        RunSTATE_ID = 2,
    }


    //状态机可以转换为的每个状态，好去做每个的内容处理
    public enum FSMStateEnum
    {
        /// <summary>
        /// GetChangeTargetState returns this for an unregistered target, so None is also its
        /// not-found answer.
        /// </summary>
        None = 0,
        IDEALSTATE = 1,
        RunSTATE = 2,
    }


    public class FSMState
    {
        //状态机中的总体状态
        protected FSMSystem _system;

        //自己的状态id
        public FSMStateS_ID sid;

        //该状态允许转换成的哪些状态的集合，逻辑层决定  状态枚举   ／／／状态枚举
        private Dictionary<FSMStateS_ID, FSMStateEnum> self_stateDic = new Dictionary<FSMStateS_ID, FSMStateEnum>();


        public FSMState(FSMSystem system)
        {
            _system = system;
        }


        ///添加允许转换为的状态、
        public void AddChangeState(FSMStateS_ID state_ID, FSMStateEnum state)
        {
            // A repeated id keeps its first mapping, because the call logs and returns instead of
            // letting Dictionary.Add throw.
            if (self_stateDic.ContainsKey(state_ID) || state_ID == FSMStateS_ID.None)
            {
                Debugger.LogError(state_ID + "    =====该状态已存在！！！或者状态ID有误，请检查");
                return;
            }
            self_stateDic.Add(state_ID, state);
        }


        ///删除允许转换为的状态
        public void DeleteTargetState(FSMStateS_ID state_ID)
        {
            if (!self_stateDic.ContainsKey(state_ID))
            {
                Debugger.LogWarning("该状态所允许转换为的状态内不包含该ID:=====请检查");
                return;
            }
            if (!self_stateDic.Remove(state_ID))
            {
                Debugger.LogError(state_ID + "    =====删除失败，请检查");
                return;
            }
        }

        ///获取将要转换为的目标状态  
        public FSMStateEnum GetChangeTargetState(FSMStateS_ID target_ID)
        {
            //判断字典是否包含key值，包含的就返回这个值，不包含就返回默认值
            if (self_stateDic.ContainsKey(target_ID))
            {
                return self_stateDic[target_ID];
            }
            else
            {
                Debugger.LogWarning("获取状态不存在，确定是转换的状态为默认状态吗？？？？？？");
                // A missing id returns the same value as a pair added with FSMStateEnum.None, so
                // the result alone can't tell the two cases apart.
                return FSMStateEnum.None;
            }
        }

        ///进入新的状态前要做的动作
        public virtual void BeforeEnterNewStateToDo(GameObject obj = null)
        {
        }

        ///此状态结束时要做的事情
        public virtual void EndStateToDo(GameObject obj = null)
        {
        }

        ///此状态要做的事情
        public virtual void CurStateToDo(GameObject obj = null)
        {
        }

        ///转换到另外一个状态的时候要做的事情
        public virtual void ChangeToOtherStateToDo(GameObject obj = null)
        {
        }
    }
}
