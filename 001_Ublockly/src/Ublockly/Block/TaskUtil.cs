/*
 * Adapts a task yielding a list into a task yielding the first element of that list, forwarding
 * cancellation and faults unchanged.
 */
using System.Collections.Generic;

namespace Ublockly.Block
{
    public class TaskUtil
    {
        /// <summary>
        /// 把一个任务从获得集合变为获得单个值。获得得元素将是结果集合内的第一个。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="listTask"></param>
        /// <returns></returns>
        public static Task<T> Single<T>(Task<List<T>> listTask)
        {
            Task<T> task = new Task<T>();
            // Method groups pass cancellation and exceptions straight to the derived task's
            // setters.
            listTask.OnCancel += task.SetCanceled;
            listTask.OnException += task.SetException;
            listTask.OnComplete += delegate (List<T> list) 
            {
                task.SetResult(First(list));
            };
            // 已经结束的任务不会再调回调, 直接照它的结果结束
            if (listTask.IsCompleted) task.SetResult(First(listTask.Result));
            else if (listTask.IsFaulted) task.SetException(listTask.Exception);
            else if (listTask.IsCanceled) task.SetCanceled();
            return task;
        }

        public static T First<T>(List<T> list)
        {
            // [7, 9] gives 7; an empty list gives default(T), such as 0 for int or null for a
            // reference type.
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return default(T);
            }
        }
    }
}
