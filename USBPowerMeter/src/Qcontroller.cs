/*
 * Static message hub. The main loop and each sensor worker exchange command and reply objects
 * through FIFO queues kept per id, and user control actions reach main through one shared queue.
 * Every dequeue returns null when its queue is empty, so readers poll rather than wait.
 */
using System;
using System.Collections.Generic;

namespace USBPowerMeter
{
    /// <summary>
    /// Every sensor id has two queues, one to the sensor and one back to main, and each queue has
    /// its own lock. A separate queue carries user control actions to main. The lists that hold
    /// the queues and their locks are read and changed only under ListLock.
    /// </summary>
    public class Qcontroller
    {
        private static object UserControlLock = new object();
        private static object ListLock = new object();
        private static Queue<object> userCtrlToMainQueue = new Queue<object>();
        private static SortedList<int, object> mainToSensorQLockList = new SortedList<int, object>();
        private static SortedList<int, Queue<object>> mainToSensorQList = new SortedList<int, Queue<object>>();
        private static SortedList<int, object> sensorToMainQLockList = new SortedList<int, object>();
        private static SortedList<int, Queue<object>> sensorToMainQList = new SortedList<int, Queue<object>>();

        /// <summary>
        /// An id that is already registered makes SortedList.Add throw ArgumentException.
        /// </summary>
        public static void Add(int id)
        {
            lock (ListLock)
            {
                mainToSensorQLockList.Add(id, new object());
                mainToSensorQList.Add(id, new Queue<object>());

                sensorToMainQLockList.Add(id, new object());
                sensorToMainQList.Add(id, new Queue<object>());
            }
        }
        /// <summary>
        /// Unknown ids are ignored, since SortedList.Remove does nothing for a missing key.
        /// Anything still queued for the id is dropped with its queue.
        /// </summary>
        public static void Remove(int id)
        {
            lock (ListLock)
            {
                mainToSensorQList.Remove(id);
                mainToSensorQLockList.Remove(id);
                sensorToMainQLockList.Remove(id);
                sensorToMainQList.Remove(id);
            }
        }

        public static void BroadcastRequestToAllSensors(object request)
        {
            LogForm.LogStatement("Broadcasting to All sensors");
            // A copy of the ids, so that a sensor added or removed during the loop does not end it.
            IList<int> lstIds;
            // Ids come out in ascending order because SortedList keeps its keys sorted.
            lock (ListLock)
                lstIds = new List<int>(mainToSensorQList.Keys);
            foreach (var id in lstIds)
            {
                EnqueueToSensor(id, request);
            }
        }

        /// <summary>
        /// Returns 1 on success and -1 when the id is not registered, because the
        /// KeyNotFoundException is caught and logged. A broadcast that reaches a sensor removed
        /// after the id copy is therefore only logged.
        /// </summary>
        public static int EnqueueToSensor(int id, object request)
        {
            try
            {
                // Every per-id method here takes ListLock first and the queue's own lock inside
                // it, always in that order.
                lock (ListLock)
                lock (mainToSensorQLockList[id])
                {
                    mainToSensorQList[id].Enqueue(request);
                }
                return 1;
            }
            catch (Exception ex)
            {
                LogForm.LogStatement("No sensor detected!");
                return -1;
            }
        }

        /// <summary>
        /// Unlike EnqueueToSensor, an unknown id here throws KeyNotFoundException to the caller.
        /// </summary>
        public static void EnqueueToMain(int id, object request)
        {
            lock (ListLock)
            lock (sensorToMainQLockList[id])
            {
                sensorToMainQList[id].Enqueue(request);
            }
        }

        /// <summary>
        /// Returns the oldest request for the sensor, or null when none is waiting; an unknown id
        /// throws.
        /// </summary>
        public static object DequeueFromMain(int id)
        {
            lock (ListLock)
            lock (mainToSensorQLockList[id])
            {
                if ((mainToSensorQList[id]).Count > 0)
                {
                    return (mainToSensorQList[id]).Dequeue();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Mirror of DequeueFromMain for objects travelling from the sensor to main.
        /// </summary>
        public static object DequeueFromSensor(int id)
        {
            lock (ListLock)
            lock (sensorToMainQLockList[id])
            {
                if ((sensorToMainQList[id]).Count > 0)
                {
                    return (sensorToMainQList[id]).Dequeue();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Uses its own lock, independent of ListLock and the per-id queues.
        /// </summary>
        public static void EnqueueUserControlsToMain(Object newItem)
        {
            lock (UserControlLock)
            {
                userCtrlToMainQueue.Enqueue(newItem);
            }
        }
        public static Object DequeueUserControlsToMain()
        {
            lock (UserControlLock)
            {
                if (userCtrlToMainQueue.Count > 0)
                {
                    return userCtrlToMainQueue.Dequeue();
                }
                else
                {
                    return null;
                }
            }
        }

    }
}
