/*
 * Hands out objects from pools kept in one dictionary, keyed by a type or by a template object.
 * GetInstance<T>() keys on typeof(T) and builds objects with Activator; GetInstance(template) keys
 * on the template, cloning it with Object.Instantiate when it is a UnityEngine.Object subclass and
 * otherwise creating a new instance of its type. Each pool returns a cached object first and calls
 * its creator only when the cache is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly
{
    public class ObjectPoolManager{
        public interface IObjectCreater{
            object Create(object type);
        }
        public Dictionary<object,ObjectPool> typePool=new Dictionary<object, ObjectPool>();


        public T GetInstance<T>(){
            var type=typeof(T);
            ObjectPool pool;
            if(!typePool.TryGetValue(type,out pool)){
                pool=new ObjectPool(DEFAULT_GENERAL_CREATER);
                typePool.Add(type,pool);
            }
            return (T)pool.GetInstance(type);
        }
        public T GetInstance<T>(T template){
            ObjectPool pool;
            // A null template throws ArgumentNullException from the dictionary lookup; templates
            // that are not equal get separate pools, even when they share a type.
            if(!typePool.TryGetValue(template,out pool)){
                if(template.GetType().IsSubclassOf(typeof(UnityEngine.Object))){
                    pool=new ObjectPool(DEFAULT_UNITY_CREATER);
                }else{
                    pool=new ObjectPool(DEFAULT_GENERAL_CREATER);
                }
                
                typePool.Add(template,pool);
            }
            return (T)pool.GetInstance(template);
        }
        public void RegestObjectCreater(object template,IObjectCreater creater){
            ObjectPool pool;
            if(!typePool.TryGetValue(template,out pool)){
                pool=new ObjectPool(creater);
                typePool.Add(template,pool);
            }else{
                // Replacing the creator keeps the pool's cache, so already cached objects are
                // still handed out first.
                pool.Creater = creater;
            }
        }

        private static GeneralObjectCreater DEFAULT_GENERAL_CREATER = new GeneralObjectCreater();

        private static UnityObjectCreater DEFAULT_UNITY_CREATER=new UnityObjectCreater();
    }
    public class ObjectPool{
        internal LinkedList<object> cache = new LinkedList<object>();

        internal ObjectPoolManager.IObjectCreater Creater;

        public ObjectPool(ObjectPoolManager.IObjectCreater creater){
            Creater = creater;
        }

        internal object GetInstance(object request){
            if(cache.Count>0){
                var obj = cache.First.Value;
                cache.RemoveFirst();
                return obj;
            }else{
                return Creater.Create(request);
            }
        }
    }

    internal class UnityObjectCreater : ObjectPoolManager.IObjectCreater
    {
        public object Create (object Original)
        {
            return UnityEngine.Object.Instantiate((UnityEngine.Object)Original);
        }
    }
    internal class GeneralObjectCreater : ObjectPoolManager.IObjectCreater
    {
        public object Create (object type)
        {
            // A Type argument creates that type; any other object gives a new instance of its type
            // through the parameterless constructor, not a copy, so a List<int> template yields an
            // empty List<int>.
            return Activator.CreateInstance(type as Type ?? type.GetType());
        }
    }
}
