/*
 * New pops the static stack until it finds a behaviour whose Unity object still exists. When none
 * is left, it creates a fresh GameObject carrying one. Store pushes a behaviour back unless it is
 * already there, so returning it twice keeps one entry. OnResponse forwards each response string
 * to OnResponseCallback, or drops it when none is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FunctionUnit
{
    /// <summary>
    /// Carries an SDK's answer back to a callback. Behaviours are pooled: New takes one, Store puts
    /// it back.
    /// </summary>
    public class CallbackBehaviour : MonoBehaviour
    {
        private static Stack<CallbackBehaviour> m_pool = new Stack<CallbackBehaviour>();

        public Action<string> OnResponseCallback;

        public static CallbackBehaviour New()
        {
            while (m_pool.Count > 0)
            {
                CallbackBehaviour behaviour = m_pool.Pop();
                // Unity's equality counts a destroyed component as null, so entries whose object
                // was destroyed while pooled are popped and discarded.
                if (behaviour != null)
                {
                    return behaviour;
                }
            }
            return new GameObject("CallbackBehaviour").AddComponent<CallbackBehaviour>();
        }

        public static void Store(CallbackBehaviour behaviour)
        {
            if (!m_pool.Contains(behaviour))
            {
                m_pool.Push(behaviour);
            }
        }

        public void OnResponse(string response)
        {
            if (OnResponseCallback != null)
            {
                OnResponseCallback(response);
            }
        }
    }
}
