using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManualCoroutineUpdater : MonoBehaviour
{
    protected List<IEnumerator> coroutineStack = new List<IEnumerator>();

    public void StartManualCoroutine(IEnumerator routine)
    {
        coroutineStack.Clear();
        coroutineStack.Add(routine);

        UpdateCoroutine();
    }

    public void UpdateCoroutine()
    {
        if (coroutineStack.Count == 0)
        {
            return;
        }

        int lastIndex = coroutineStack.Count - 1;
        IEnumerator curEnumerator = coroutineStack[lastIndex];
        bool shouldStayInStack = curEnumerator.MoveNext();
        if (shouldStayInStack)
        {			
            if (curEnumerator.Current is IEnumerator)
            {
                coroutineStack.Add(curEnumerator.Current as IEnumerator);
                UpdateCoroutine();
            }
        }
        else
        {
            coroutineStack.RemoveAt(lastIndex);
        }			
    }

    /// <summary>
    /// A method to be called and yielded by coroutines instead of Unity's <code>WaitForSeconds</code>
    /// Note that you need to call <code>UpdateCoroutine()</code> in your MonoBehavior's Update method.
    /// </summary>
    /// <returns>The for seconds.</returns>
    /// <param name="sec">Seconds.</param>
    public static IEnumerator WaitForSeconds(float sec)
    {
        while(sec > 0)
        {
            yield return null;
            sec -= Time.deltaTime;
        }
        yield break;
    }
}
