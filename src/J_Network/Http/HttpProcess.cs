/*
 * Sends queued packets one at a time as HTTP POST bodies and passes each finished request to
 * recvCallback. Process, which HttpManager calls every frame, starts SendProcess only while no
 * request is in flight, then checks the in-flight request against its deadline. SendProcess reads
 * the front of SendList but does not remove it, so a timed-out or failed packet is sent again
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using LitJson;

namespace J_Network.Http
{
    public class HttpProcess : Talmeria.Up.Singleton<HttpProcess>
    {
        public delegate void RecvCallback(WWW www);
        public RecvCallback recvCallback;

        string m_Url = null;
        DateTime m_TimeOut;

        WWW m_wwwSend = null;
        Coroutine m_SendCoroutine = null;
        bool m_CanSend = true;

        public void Init(string url)
        {
            m_Url = url;
        }

        public void Process()
        {
            // StartCoroutine runs SendProcess up to its first yield at once, so when a packet is
            // waiting m_CanSend is already false when this handle is stored, and TimeOut stops
            // this same coroutine.
            if (m_CanSend)
                m_SendCoroutine = StartCoroutine(SendProcess());
            TimeOut();
        }
        
        IEnumerator SendProcess()
        {
            if(false == m_CanSend)
            {
                yield break;
            }

            if(string.IsNullOrEmpty(m_Url))
            {
                yield break;
            }

            if (false == Talmeria.Up.Singleton<SendList>.CheckInstance())
            {
                yield break;
            }

            if (0 >= Talmeria.Up.Singleton<SendList>.Instance.Count())
            {
                yield break;
            }

            Send_Packet sendData = Talmeria.Up.Singleton<SendList>.Instance.GetFirstData();
            // The deadline is the packet's own timeOut in seconds (10 for every request type) from
            // the moment of sending.
            m_TimeOut = DateTime.Now.AddSeconds(sendData.data.timeOut);

            string json = sendData.GetJson();
            
            m_CanSend = false;
            
            if (null != m_wwwSend) m_wwwSend.Dispose();
            m_wwwSend = new WWW(m_Url, Encoding.UTF8.GetBytes( json ) );

            yield return m_wwwSend;
            
            recvCallback(m_wwwSend);

            m_CanSend = true;
        }

        void TimeOut()
        {
            if (null == m_wwwSend) return;

            TimeSpan time = m_TimeOut - System.DateTime.Now;

            if (m_wwwSend.isDone) return;

            // Gives up only when the request is still running and the deadline has passed;
            // clearing m_CanSend lets the same front packet go out again.
            if(0 < time.TotalSeconds) return;
            
            StopCoroutine(m_SendCoroutine);
            m_wwwSend.Dispose();
            m_wwwSend = null;
            m_CanSend = true;            
        }
    }
}
