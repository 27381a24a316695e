/*
 * Reuses instances of one prefab through a stack instead of creating new ones. Instances are made
 * at the origin without rotation, either on demand or ahead of time. Pooled runs as each one
 * enters the stack, and RemovedFromPool runs as Get hands it out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Boomlagoon.Unity
{
    public class ObjectPooler<T> where T : Object, ObjectPooler<T>.Poolable
    {
        private readonly T prefab;
        private readonly Quaternion zeroRotation = Quaternion.Euler(0, 0, 0);
        private readonly Stack<T> pooledStack = new Stack<T>();

        public ObjectPooler(T prefab)
        {
            this.prefab = prefab;
        }

        public T Get()
        {
            // A newly made instance still gets RemovedFromPool, without a prior Pooled call.
            T obj = pooledStack.Count > 0 ? pooledStack.Pop() : Object.Instantiate(prefab, Vector3.zero, zeroRotation) as T;
            obj.RemovedFromPool();

            return obj;
        }

        public void AddToPool(int count)
        {
            for (int i = 0; i < count; i++)
            {
                T obj = Object.Instantiate(prefab, Vector3.zero, zeroRotation) as T;
                obj.Pooled();
                pooledStack.Push(obj);
            }
        }

        public void GrowPoolTo(int size)
        {
            if (pooledStack.Count < size)
            {
                // Only tops up: 3 pooled and a size of 5 adds 2.
                AddToPool(size - pooledStack.Count);
            }
        }

        public void Return(T obj)
        {
            obj.Pooled();
            pooledStack.Push(obj);
        }

        public void Clear()
        {
            pooledStack.Clear();
        }

        public interface Poolable
        {
            void RemovedFromPool();

            void Pooled();
        }
    }
}
