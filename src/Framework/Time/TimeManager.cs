/*
 * Runs frame-driven timers. Callers register a callback through doOnce or doLoop, which build a
 * TimerHandler and append it to a shared list. Each OnUpdate passes the frame time to AdvanceTime,
 * which walks the list in creation order and adds the frame time to each handler's counters. It
 * then calls the handler's per-frame and interval callbacks, and calls its main method once the
 * delay is reached, dropping one-shot handlers afterwards. Handlers leave the list through clear,
 * clearAllTimer, or the isDestroy and isClear flags, and TimerHandler.clear releases the method
 * and arguments of a removed handler.
 */
namespace Framework.Time
{
    using System;
    using System.Collections.Generic;

    public class TimeManager : IClose, IUpdate,ITime
    {
        /// <summary>
        /// Holds every live timer in creation order; AdvanceTime runs them in this order and every
        /// removal path takes handlers out of this one list.
        /// </summary>
        List<TimerHandler> _handlers = new List<TimerHandler>();
        public void OnUpdate(float deltaTime)
        {
            // Frame time is passed straight through, so delays are measured in the same unit as
            // deltaTime.
            AdvanceTime(deltaTime);
        }
        public override void OnClose()
        {
            // Empties the timer list so later AdvanceTime calls have nothing to run.
            clearAllTimer();
        }
        /// <summary>
        /// 推动时间前进|按帧
        /// </summary>
        /// <param name="deltaTimer">推动步伐</param>
        public void AdvanceTime(float deltaTimer)
        {
            //在迭代中删除数据 使用for
            for (int i = 0; i < _handlers.Count; i++)
            {
                // Count is re-read each pass, so handlers added by a callback run in this same
                // pass. A handler removed here steps the index back, so the next one still runs.
                TimerHandler timerHandler = _handlers[i];
                //判断是否想要销毁 
                if (timerHandler.isDestroy)
                {
                    // isDestroy removes without calling; isClear calls once with args and then
                    // removes. Neither flag is set inside this class.
                    _handlers.Remove(timerHandler);
                    // The handler is already out of the list here, so releasing its method and
                    // args cannot disturb the loop.
                    timerHandler.clear();
                    i--;
                }
                //判断是否需要马上触发 然后销毁
                else if (timerHandler.isClear)
                {
                    // A flagged handler still gets one final call with its stored args before it
                    // is removed.
                    timerHandler.method.DynamicInvoke(timerHandler.args);
                    _handlers.Remove(timerHandler);
                    timerHandler.clear();
                    i--;
                }
                else
                {
                    // Both counters grow by the same frame time; deltaTimer counts toward delay
                    // and intervalTimer toward intervalDelay.
                    timerHandler.deltaTimer += deltaTimer;
                    timerHandler.intervalTimer += deltaTimer;
                    if (timerHandler.frameMethod != null)
                    {
                        // The frame callback receives the time accumulated since the start or the
                        // last repeat, not this frame's delta: with 0.25 per frame it sees 0.25,
                        // 0.5, 0.75 and so on.
                        timerHandler.frameMethod(timerHandler.deltaTimer);
                    }
                    //判断是否需要触发间隔时间
                    if (timerHandler.intervalmethod != null && timerHandler.intervalTimer >= timerHandler.intervalDelay)
                    {
                        // Reset to zero rather than reduced by intervalDelay, so any overshoot
                        // past the interval is dropped.
                        timerHandler.intervalTimer = 0;
                        timerHandler.intervalmethod();
                    }
                    // Checked after the frame and interval callbacks, so on the frame a timer
                    // completes those run first.
                    if (timerHandler.deltaTimer >= timerHandler.delay)
                    {
                        //判断触发函数方式
                        if (timerHandler.repeat)
                        {
                            timerHandler.method.DynamicInvoke(timerHandler.args);
                            // Example: delay 1 with 0.4 per frame reaches 1.2 on the third frame,
                            // fires, and restarts from 0, so the extra 0.2 is not carried over.
                            timerHandler.deltaTimer = 0;
                            // Resetting the interval counter as well keeps interval ticks aligned
                            // to each repeat cycle.
                            timerHandler.intervalTimer = 0;
                        }
                        else
                        {
                            timerHandler.method.DynamicInvoke(timerHandler.args);
                            // One-shot timers are taken out right after their single call.
                            _handlers.Remove(timerHandler);
                            timerHandler.clear();
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 创建Timer
        /// </summary>
        /// <param name="method">每隔 delay 触发执行函数</param>
        /// <param name="intervalmethod">每隔 intervalDelay 触发函数</param>
        /// <returns>返回创建结果</returns>
        private TimerHandler Create(bool repeat, float delay, Delegate method, float intervalDelay = 0f, Handler intervalmethod = null, params object[] args)
        {
            // Builds a handler that has the optional interval callback and no frame callback, and
            // appends it at the end of the list.
            TimerHandler timerHandler = new TimerHandler();
            //设置当前定时器是否执行一次销毁
            timerHandler.repeat = repeat;
            timerHandler.delay = delay;
            timerHandler.method = method;
            timerHandler.intervalDelay = intervalDelay;
            timerHandler.intervalmethod = intervalmethod;
            timerHandler.args = args;
            timerHandler.frameMethod = null;
            timerHandler.deltaTimer = 0;
            timerHandler.intervalTimer = 0;
            timerHandler.isClear = false;
            timerHandler.isDestroy = false;
            _handlers.Add(timerHandler);
            return timerHandler;
        }
        /// <summary>
        /// Variant taking a per-frame callback; the interval fields are zeroed and left null, so a
        /// timer built here has no interval callback.
        /// </summary>
        private TimerHandler Create(bool repeat, float delay, Delegate method, Handler<float> frameMethod, params object[] args)
        {
            TimerHandler timerHandler = new TimerHandler();
            //设置当前定时器是否执行一次销毁
            timerHandler.repeat = repeat;
            timerHandler.delay = delay;
            timerHandler.method = method;
            timerHandler.intervalDelay = 0;
            timerHandler.intervalmethod = null;
            timerHandler.args = args;
            timerHandler.frameMethod = frameMethod;
            timerHandler.deltaTimer = 0;
            timerHandler.intervalTimer = 0;
            timerHandler.isClear = false;
            timerHandler.isDestroy = false;
            _handlers.Add(timerHandler);
            return timerHandler;
        }

        #region 定时一次
        /// <summary>
        /// 创建一个定时执行一次的定时器
        /// </summary>
        /// <param name="delay">执行时间</param>
        /// <param name="method">执行方法</param>
        /// <returns></returns>
        public TimerHandler doOnce(float delay, Handler method)
        {
            // A zero interval with a null interval callback disables interval ticks; the empty
            // args array lets DynamicInvoke call a parameterless Handler.
            return Create(false, delay, method, 0f, null, new object[] { });
        }
        public TimerHandler doOnce(float delay, Handler method, Handler<float> frameMethod)
        {
            return Create(false, delay, method, frameMethod, new object[] { });
        }
        public TimerHandler doOnce(float delay, Handler method, Handler interval, float intervalTime)
        {
            return Create(false, delay, method, intervalTime, interval, new object[] { });
        }
        #endregion


        #region 定时循环
        /// <summary>
        /// 时循环
        /// </summary>
        /// <param name="delay">执行时间</param>
        /// <param name="method">执行方法</param>
        /// <returns></returns>
        public TimerHandler doLoop(float delay, Handler method)
        {
            // No args are given, so params supplies an empty array, the same as the explicit empty
            // arrays in the other overloads.
            return Create(true, delay, method, 0f, null);
        }
        public TimerHandler doLoop(float delay, Handler method, Handler<float> frameMethod)
        {
            return Create(true, delay, method, frameMethod, new object[] { });
        }
        public TimerHandler doLoop(float delay, Handler method, Handler interval, float intervalTime)
        {
            return Create(true, delay, method, intervalTime, interval, new object[] { });
        }
        #endregion

        //删除定时执行委托
        public void clearTimer(Handler method)
        {
            // The typed overloads all funnel into clear(Delegate), matching on the delegate stored
            // as the timer's main method.
            clear(method);
        }
        public void clearTimer<T1>(Handler<T1> method)
        {
            clear(method);
        }
        public void clearTimer<T1, T2>(Handler<T1, T2> method)
        {
            clear(method);
        }
        public void clearTimer<T1, T2, T3>(Handler<T1, T2, T3> method)
        {
            clear(method);
        }

        //删除定时执行委托
        public void clear(Delegate method)
        {
            // Find returns only the first handler in list order whose method equals the given
            // delegate, so one call removes one timer; delegate equality compares target and
            // method, so a new delegate for the same method and target still matches.
            var timerHandler = _handlers.Find((t) =>
            {
                return t.method == method;
            });
            if (timerHandler != null)
            {
                _handlers.Remove(timerHandler);
                timerHandler.clear();
            }
        }
        /// <summary>
        /// 删除所有的Timer执行函数
        /// </summary>
        public void clearAllTimer()
        {
            // Each call removes the first timer and then recurses on the shortened list; the break
            // leaves this loop before its enumerator moves on after the change. With three timers
            // that is three removals across four nested calls.
            foreach (var item in _handlers)
            {
                clear(item.method);
                clearAllTimer();
                break;
            }
        }

        /// <summary>
        /// Whole seconds since the Unix epoch, measured in UTC.
        /// </summary>
        public long GetTimeStamp()
        {
            // Convert.ToInt64 rounds to nearest with ties to even rather than truncating.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }
    }

    //Timer任务数据结构 Timer中使用
    public class TimerHandler
    {
        // 用户定义间隔值 单位：秒
        public float delay;
        // 用户定义间隔值 intervalTiem隔间间隔值 单位：秒
        public float intervalDelay;
        //是否重复执行
        public bool repeat;
        //是否直接执行方法销毁
        public bool isClear;
        //是否想要销毁
        public bool isDestroy;
        // 当前时间
        public float deltaTimer;
        //间隔上次执行时间
        public float intervalTimer;
        //外部执行函数
        public Handler intervalmethod;
        //无参无返回执行函数
        public Delegate method;
        //每帧执行函数
        public Handler<float> frameMethod;
        //参数
        public object[] args;

        /// <summary>
        /// 等待处理
        /// </summary>
        public void clear()
        {
            // Only the callback and arguments are released; the flags and counters keep their
            // values on the detached handler.
            method = null;
            args = null;
        }
    }
}
