/*
 * Timer contract. AdvanceTime moves timers on by the elapsed time, and doOnce and doLoop schedule
 * a Handler after a delay, optionally with a Handler<float> callback or an interval Handler and
 * its period. Timers are cancelled by delegate or all at once.
 */
using System;

namespace Framework.Time
{
    public interface ITime
    {
        void AdvanceTime(float deltaTimer);
        TimerHandler doOnce(float delay, Handler method);
        TimerHandler doOnce(float delay, Handler method, Handler<float> frameMethod);
        TimerHandler doOnce(float delay, Handler method, Handler interval, float intervalTime);
        TimerHandler doLoop(float delay, Handler method);
        TimerHandler doLoop(float delay, Handler method, Handler<float> frameMethod);
        TimerHandler doLoop(float delay, Handler method, Handler interval, float intervalTime);
        void clearTimer(Handler method);
        void clearTimer<T1>(Handler<T1> method);
        void clearTimer<T1, T2>(Handler<T1, T2> method);
        void clearTimer<T1, T2, T3>(Handler<T1, T2, T3> method);
        void clear(Delegate method);
        void clearAllTimer();
        long GetTimeStamp();
    }
}
