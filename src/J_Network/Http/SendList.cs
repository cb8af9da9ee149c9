/*
 * First-in, first-out queue of outgoing packets shared by HttpManager and HttpProcess.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace J_Network.Http
{
    public class SendList : Talmeria.Up.Singleton<SendList>
    {
        List<Send_Packet> list = new List<Send_Packet>();

        void Start()
        {
            // do nothing
        }

        public void Add(Send_Packet data)
        {
            list.Add(data);
        }

        /// <summary>
        /// Returns the front packet without removing it, or null when the queue is empty.
        /// </summary>
        public Send_Packet GetFirstData()
        {
            if (0 >= list.Count)
                return null;

            return list[0];
        }

        /// <summary>
        /// Called only on a successful reply; an empty queue is left as it is.
        /// </summary>
        public void DeleteFront()
        {
            if (0 < list.Count)
                list.RemoveAt(0);
        }

        public void DeleteAll()
        {
            list.Clear();
        }

        public int Count()
        {
            return list.Count;
        }
    }
}
