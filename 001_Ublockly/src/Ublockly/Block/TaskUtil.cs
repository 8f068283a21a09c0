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
            // Handlers are only added here, so a list task that has already ended never completes
            // this task.
            listTask.OnCancel += task.SetCanceled;
            listTask.OnException += task.SetException;
            listTask.OnComplete += delegate (List<T> list) 
            {
                task.SetResult(First(list));
            };
            return task;
        }

        public static T First<T>(List<T> list)
        {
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
