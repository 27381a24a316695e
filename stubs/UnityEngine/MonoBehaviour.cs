// Stand-in for UnityEngine.MonoBehaviour (script component: coroutines and delayed calls).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy)
                return PlayerLoop.StartCoroutine(this, null, methodName);
            return PlayerLoop.StartCoroutine(this, m.Invoke(this, null) as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }

        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
    }
}
