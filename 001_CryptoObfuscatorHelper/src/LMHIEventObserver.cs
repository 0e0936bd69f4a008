using System.Collections.Generic;


/// <summary>
/// Gets scheduler state changes together with the event contents and their data list.
/// </summary>
public interface LMHIEventObserver
{
    void Receive(LMHEventScheduler.State state, LMHGameData_Event.Contents contents, List<LMHGameData_Event.EventData> dataList);
}
