/*
 * Callback that receives a scheduler state, event contents and their data list.
 */
using System.Collections.Generic;


public interface LMHIEventObserver
{
    void Receive(RALTENOREventScheduler.State state, RALTENORGameData_Event.Contents contents, List<RALTENORGameData_Event.EventData> dataList);
}
