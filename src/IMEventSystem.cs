/*
 * Keyed event hub: bool-returning callbacks register and unregister by string key and priority,
 * and fire passes MEventArgs.
 */
#region Java->C#

public interface IMEventSystem
{
    //C#はdelegateを自由に作れるので
    void register(string key, EventCallBack callBack, int priority);
    void unregister(string key, EventCallBack callBack, int priority);
    void fire(string key, MEventArgs args);
}


public delegate bool EventCallBack(MEventArgs args);
#endregion
