using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Observer 인스턴스를 관리합니다.
/// </summary>
public class LMHEventSubject
{
    /// <summary>
    /// Observer 배열
    /// </summary>
    private List<LMHIEventObserver> m_observers = new List<LMHIEventObserver>();

    /// <summary>
    /// 생성자입니다.
    /// </summary>
    public LMHEventSubject()
    {
        Debug.Log("LMHEventSubject Create!");
    }
    /// <summary>
    /// 파괴자입니다.
    /// </summary>
    ~LMHEventSubject()
    {
        // The finaliser runs on the garbage collector's thread at an undetermined time, if at all.
        Debug.Log("LMHEventSubject Destroy!");
    }

    /// <summary>
    /// 이벤트 옵저버를 추가합니다.
    /// </summary>
    /// <param name="observer">추가 할 이벤트 옵저버</param>
    /// <returns>true 성공 / false 실패</returns>
    public bool Attach(LMHIEventObserver observer)
    {
        // Duplicates are refused, so each observer receives each notification at most once.
        if (!m_observers.Exists(x => x == observer))
        {
            m_observers.Add(observer);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 이벤트 옵저버를 제거합니다.
    /// </summary>
    /// <param name="observer">제거 할 이벤트 옵저버</param>
    /// <returns>true 성공 / false 실패</returns>
    public bool Detach(LMHIEventObserver observer)
    {
        if (m_observers.Exists(x => x == observer))
        {
            m_observers.Remove(observer);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 옵저버를 통해 LMHEventScheduler에 명령을 전달합니다.
    /// </summary>
    /// <param name="state">실행명령</param>
    /// <param name="contents">연출할 컨텐츠</param>
    /// <param name="dataList">이벤트 스크립트 데이터</param>
    public void Notify(RALTENOREventScheduler.State state, RALTENORGameData_Event.Contents contents, List<RALTENORGameData_Event.EventData> dataList)
    {
        // Receive must not call Attach or Detach, because changing the list during foreach throws.
        foreach (LMHIEventObserver observer in m_observers)
        {
            observer.Receive(state, contents, dataList);
        }
    }
}
