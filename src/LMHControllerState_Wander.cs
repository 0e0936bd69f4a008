/*
 * Random roaming around a spawn point. The state alternates between waiting 0 to 2 seconds and
 * walking 100 to 250 units in a random direction, keeping each target within the patrol radius of
 * the spawn point. A walk ends on a WalkFinished or PhysicsSleeping event, or after 5 seconds,
 * when a new walk starts at once. A stun puts it back to waiting with no delay left.
 */
using UnityEngine;

public class LMHControllerState_Wander : LMHControllerState
{
    enum eWanderState
    {
        None = 0,

        Wait,
        Walk
    }

    /// <summary>
    /// Spawn point taken from the current position in ResetSpawnPosition; wander targets are kept
    /// within m_fWanderRangeRadius of it.
    /// </summary>
    Vector3     m_vecOriginPosition;
    float       m_fWanderRangeRadius;
    float       m_fWanderRangeRadius_OneTime_Min;
    float       m_fWanderRangeRadius_OneTime_Max;

    eWanderState    m_State;
    Vector3         m_vecCurrentWanderPoint;
    float           m_fWaitTime;

    public LMHControllerState_Wander()
    {
    }

    public override string GetDebugMsg()
    {
        return "Wander : " + m_State.ToString();
    }

    protected override void initializeState()
    {
        m_controllerStateType = LMHControllerState.eControllerStateType.Wander;
        
        ResetSpawnPosition();
        m_State = eWanderState.None;
        m_vecCurrentWanderPoint = m_vecOriginPosition;
        m_fWaitTime = 0f;
    }

    public void ResetSpawnPosition()
    {
        m_vecOriginPosition             = getPosition();
        // Converts the patrol range from meters to units; range 3 with an m_OneMeter of 100 would
        // give 300.
        m_fWanderRangeRadius            = getCharacter().PatrolRange * LMHBattle.m_OneMeter;
        m_fWanderRangeRadius_OneTime_Min = 100;
        m_fWanderRangeRadius_OneTime_Max = 250;
    }

    public override void OnBegin(eControllerStateType prevState)
    {
        doWait();
    }

    public override void OnEnd(eControllerStateType nextState)
    {
    }

    void makeNextTargetPosition()
    {
        // Once the character is outside the patrol radius, the next walk heads straight back to
        // the spawn point.
        if (((m_vecOriginPosition-getPosition()).magnitude) > m_fWanderRangeRadius)
        {
            // 방황 제한 반경을 벗어난 경우 무조건 스폰 위치로 이동..
            m_vecCurrentWanderPoint = m_vecOriginPosition;
            return;
        }

        Vector3 vecDirection = Vector3.zero;
        int nCatchInfiniteLoop = 0;
        while (true)
        {
            float fAngle = Random.value * Mathf.PI * 2;
            vecDirection.x = Mathf.Cos(fAngle);
            vecDirection.y = Mathf.Sin(fAngle);
            vecDirection.z = 0;

            m_vecCurrentWanderPoint = getPosition() + vecDirection * (Random.Range(m_fWanderRangeRadius_OneTime_Min, m_fWanderRangeRadius_OneTime_Max));
            // The random point may be moved by the background obstacle check, so the radius test
            // runs on the adjusted point.
            LMHBattle.Instance.FindNoBGObjectPosition(getPosition(), getCharacter().GetRadius(), ref m_vecCurrentWanderPoint);

            if ((m_vecOriginPosition - m_vecCurrentWanderPoint).magnitude <= m_fWanderRangeRadius)
                break;
    
            nCatchInfiniteLoop ++;
            // After 101 failed tries, the walk falls back to the spawn point instead of looping
            // forever.
            if (nCatchInfiniteLoop > 100)
            {
                Debug.LogError(getCharacter().name + " makeNextTargetPosition failed...");
                m_vecCurrentWanderPoint = m_vecOriginPosition;
                break;
            }
        }
    }

    public override void OnTick()
    {
        if (getCharacter().IsInStunState())
        {
            m_State     = eWanderState.Wait;
            m_fWaitTime = 0;
            return;
        }

        switch (m_State)
        {
            case eWanderState.Wait:
                m_fWaitTime -= Time.deltaTime;
                if (m_fWaitTime <= 0f)
                {
                    m_fWaitTime = 0;
                    doWalk();
                }
                break;

            case eWanderState.Walk:
                // A walk that has not finished within 5 seconds is replaced by a fresh walk with
                // no wait.
                m_fWaitTime -= Time.deltaTime;
                if (m_fWaitTime <= 0f)
                {
                    m_fWaitTime = 0;
                    doWalk();
                }
                break;
        }
    }

    public override void OnControllerEventState(LMHControllerEvent controllerEvent)
    {
        switch (controllerEvent.m_ControllerEventType)
        {
            case LMHControllerEvent.eControllerEventType.WalkFinished:
                {
                    // These events only end a walk; while waiting, they are ignored.
                    if (m_State == eWanderState.Walk)
                    {
                        doWait();
                    }
                }
                break;

            case LMHControllerEvent.eControllerEventType.PhysicsSleeping :
                {
                   if (m_State == eWanderState.Walk)
                    {
                        Debug.Log("PhysicsSleeping..  doWait()");
                        doWait();
                    }
                }
                break;
        }
    }

    void doWait()
    {
        m_State = eWanderState.Wait;
        // Random wait between 0 and 2 seconds; a zero wait starts walking on the next tick.
        m_fWaitTime = Random.Range(0f, 2f);
        getCharacter().CommandWait();
    }

    void doWalk()
    {
        m_State = eWanderState.Walk;
        makeNextTargetPosition();
        getCharacter().CommandWalkTo(m_vecCurrentWanderPoint);
        m_fWaitTime = 5f;
    }
}
