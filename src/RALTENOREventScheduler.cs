/*
 * Turns a list of event schedules into Start and End notifications for observers, driven by the
 * current server time. MakeSchedule loads schedules into a ready list. Each later call to
 * Scheduling moves a ready schedule into the play list once the server time falls inside its
 * window, then removes it after its end, notifying all observers at each step. Every notification
 * is split by content kind, so one schedule gives one call per kind per state. RequestNotify
 * replays Start for running schedules to one late observer.
 */
using UnityEngine;
using System.Collections.Generic;

public class RALTENOREventScheduler
{
    public enum State
    {
        Start = 0,
        End=2,
    }


    private List<RALTENORGameData_Event.Schedule> m_readyList = new List<RALTENORGameData_Event.Schedule>();
    /// <summary>
    /// Schedules that have been sent Start but not yet End.
    /// </summary>
    private List<RALTENORGameData_Event.Schedule> m_playList = new List<RALTENORGameData_Event.Schedule>();

    private LMHEventSubject m_subject = new LMHEventSubject();


    #region singleton

    private static RALTENOREventScheduler instance = null;

    public static RALTENOREventScheduler GetInstance()
    {
        if (instance == null)
        {
            instance = new RALTENOREventScheduler();
        }
        return instance;
    }
    private RALTENOREventScheduler() { }

    #endregion


    public bool AttachToSubject(LMHIEventObserver observer)
    {
        return m_subject.Attach(observer);
    }


    public void DetachFromSubject(LMHIEventObserver observer)
    {
        m_subject.Detach(observer);
    }


    /// <summary>
    /// 새로 업장된 옵저버의 추가에 대응하기 위해
    /// </summary>
    /// <param name="observer"></param>
    public void RequestNotify(LMHIEventObserver observer)
    {
        // Sends Start only to the given observer and only for the play list, so schedules still
        // waiting or already ended are not replayed.
        for(int y=m_playList.Count-1;y>=0;--y)
        {
            RALTENORGameData_Event.Schedule iterSchedule = m_playList[y];
            notify(observer, State.Start, iterSchedule);            
        }
    }


  
    public void MakeSchedule(List<RALTENORGameData_Event.Schedule> root)
    {
        // A null or empty list leaves the current schedules untouched and sends nothing.
        if (root == null) return;
        if (root.Count == 0) return;

        // Sends End for schedules that were running, then clears both lists.
        for (int y = m_playList.Count - 1; y >= 0; --y)
        {
            notifyAll(State.End, m_playList[y]);
        }
        initScheduleList();

        // A schedule is kept if it has not ended yet, whether or not it has started; start times
        // are checked later by Scheduling.
        foreach (RALTENORGameData_Event.Schedule iterSchedule in root)
        {
            if (isNeedAdding(iterSchedule.EndDateTime))
            {
                m_readyList.Add(iterSchedule);
            }
        }
    }


    public void Scheduling()
    {
        // Walks backwards so removing the current item does not shift the items still to be
        // visited.
        for (int readyListCount = m_readyList.Count - 1; readyListCount >= 0; --readyListCount)
        {
            RALTENORGameData_Event.Schedule iterSchedule = m_readyList[readyListCount];

            // A schedule started here is not ended by the loop below in the same call, because
            // isStart requires the server time to be at or before its end.
            if (isStart(iterSchedule))
            {
                m_playList.Add(iterSchedule);
                notifyAll(State.Start, iterSchedule);
                m_readyList.Remove(iterSchedule);
            }
        }

        for (int playListCount = m_playList.Count - 1; playListCount >= 0; --playListCount)
        {
            RALTENORGameData_Event.Schedule iterSchedule = m_playList[playListCount];

            if (isEnd(iterSchedule))
            {
                notifyAll(State.End, iterSchedule);
                m_playList.Remove(iterSchedule);
            }
        }
    }

    
    #region Helper Methods

    private void initScheduleList()
    {
        if (m_readyList == null)
        {
            m_readyList = new List<RALTENORGameData_Event.Schedule>();
        }
        else
        {
            m_readyList.Clear();
        }

        if (m_playList == null)
        {
            m_playList = new List<RALTENORGameData_Event.Schedule>();
        }
        else
        {
            m_playList.Clear();
        }
    }

    private bool isNeedAdding(System.DateTime endDateTime)
    {
        // Inclusive: a schedule ending exactly at the current server time is still added.
        if (endDateTime >= PAGameDataManager.instance.CurrentServerTime)
        {
            return true;
        }
        return false;
    }

    private bool isStart(RALTENORGameData_Event.Schedule schedule)
    {
        // The start bound is strict and the end bound inclusive, so at exactly StartDateTime the
        // schedule has not started, and at exactly EndDateTime it still counts as running.
        if (PAGameDataManager.instance.CurrentServerTime > schedule.StartDateTime
            && PAGameDataManager.instance.CurrentServerTime <= schedule.EndDateTime)
        {
            return true;
        }

        return false;
    }

    private bool isEnd(RALTENORGameData_Event.Schedule schedule)
    {
        if (PAGameDataManager.instance.CurrentServerTime > schedule.EndDateTime)
        {
            return true;
        }

        return false;
    }

    private void notify(LMHIEventObserver target, State state, RALTENORGameData_Event.Schedule schedule)
    {
        // Walks every content kind strictly between BEGIN and END, currently BOSS_STAGE and
        // RAFFLE_TICKET, and calls Receive once per kind even with an empty list; a schedule
        // holding only raffle data still produces an empty BOSS_STAGE call.
        for(int contType=(int)RALTENORGameData_Event.Contents.BEGIN+1;
            contType<(int)RALTENORGameData_Event.Contents.END;++contType)
        {
            List<RALTENORGameData_Event.EventData> matchList = CollectList((RALTENORGameData_Event.Contents)contType, schedule.List);
            target.Receive(state, (RALTENORGameData_Event.Contents)contType, matchList);
        }
    }

    private void notifyAll(State state, RALTENORGameData_Event.Schedule schedule)
    {
        for (int contType = (int)RALTENORGameData_Event.Contents.BEGIN+1;
            contType < (int)RALTENORGameData_Event.Contents.END; ++contType)
        {
            List<RALTENORGameData_Event.EventData> matchList = CollectList((RALTENORGameData_Event.Contents)contType, schedule.List);
            // Same per-kind split as notify, but broadcast through the subject to every attached
            // observer.
            m_subject.Notify(state, (RALTENORGameData_Event.Contents)contType, matchList);
        }
    }


    /// <summary>
    /// Builds a new list of the entries whose effect type maps to the given kind. Effect types that
    /// ConvertToContents maps to END never match a kind the callers pass, so such entries are never
    /// delivered.
    /// </summary>
    private List<RALTENORGameData_Event.EventData> CollectList(RALTENORGameData_Event.Contents targetContents,
                                                    List<RALTENORGameData_Event.EventData> srcList)
    {
        List<RALTENORGameData_Event.EventData> targetList = new List<RALTENORGameData_Event.EventData>();

        foreach(RALTENORGameData_Event.EventData eventData in srcList)
        {
            RALTENORGameData_Event.Contents convertedContents = RALTENORGameData_Event.ConvertToContents(eventData.EffectType);
            if(targetContents == convertedContents)
            {
                targetList.Add(eventData);
            }
        }

        return targetList;
    }

    #endregion
}
