/*
 * Keeps weak references to registered objects; Update drops entries whose objects were collected,
 * so the list itself never keeps them alive.
 */
using System;
using System.Collections.Generic;

namespace Briletro
{
// [デバッグ] 登録したオブジェクトが GC で回収されたかを見張る
public static class DebugGCWatcher
{
    private static readonly List<WeakReference> _watchList = new List<WeakReference>();

    public static void Register(object obj)
    {
        _watchList.Add(new WeakReference(obj));
    }

    // 回収済みのものをリストから外す
    public static void Update()
    {
        _watchList.RemoveAll(w => !w.IsAlive);
    }
}
} // namespace Briletro
