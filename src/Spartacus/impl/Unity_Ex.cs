/*
 * Static helpers for building Unity scene objects: creating or cloning GameObjects under a parent,
 * attaching colliders paired with an EventHandler that is given an EventDispatcher, logging
 * runtime memory, and destroying children. Every create and clone overload ends in
 * GameObjectToParent, which reparents, copies the parent's layer and then writes local position,
 * scale and rotation, so the values passed in are relative to the parent.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;
using System.Collections.Generic;

namespace Assets.valdaren.Spartacus.impl
{
    public class Unity_Ex
    {
        public Unity_Ex()
        {
            
        }


        public static void PrintMemory(GameObject o)
        {
            Debug.Log(o.name+" cost "+ Profiler.GetRuntimeMemorySize(o)+" memory");
        }

        public static void GameObjectToParent(GameObject o, Vector3 position, Vector3 scale, Quaternion rotation, GameObject parent)
        {
			if(parent != null)
			{
	            o.transform.parent = parent.transform;
				o.layer = parent.layer;
			}
            // These are set after reparenting because assigning transform.parent keeps the world
            // position, so writing local values afterwards makes position, scale and rotation
            // relative to the new parent.
            o.transform.localPosition = position;
            o.transform.localScale = scale;
            o.transform.localRotation = rotation;
        }

        public static void GameObjectToParent(GameObject o, GameObject parent)
        {
            GameObjectToParent(o, Vector3.zero, Vector3.one, Quaternion.identity, parent);
        }

      
        public static GameObject CreateGameObject(string name, Vector3 position, Vector3 scale, Quaternion rotation, GameObject parent)
        {
            GameObject o = new GameObject(name);
            // parent is read before GameObjectToParent's null check, so this overload needs a
            // non-null parent.
            o.layer = parent.layer;
            GameObjectToParent(o, position, scale, rotation, parent);

		

            return o;
        }

        public static GameObject CreateGameObject(string name, Vector3 position, Vector3 scale, Quaternion rotation, GameObject parent, int layer)
        {
            GameObject o = new GameObject(name);
            // When parent is non-null, GameObjectToParent overwrites this with parent.layer, so
            // the layer argument only survives when parent is null.
            o.layer = layer;
            GameObjectToParent(o, position, scale, rotation, parent);



            return o;
        }

        public static GameObject CreateGameObject(string name, GameObject parent)
        {
            return CreateGameObject(name, Vector3.zero, Vector3.one, Quaternion.identity, parent);
        }
		
				public static GameObject CloneGameObject(GameObject scr, string name, Vector3 position, GameObject parent)
        {
           // The copy starts with the source's transform, GameObjectToParent then resets it to
           // zero, one and identity under parent, and only the position is reapplied, so the clone
           // never keeps the source's scale or rotation.
           GameObject o = GameObject.Instantiate(scr)as GameObject;
            GameObjectToParent(o, parent);
			o.name = name;
			o.transform.localPosition = position;
            return o;
        }
		
        public static GameObject CreateGameObject(string name, Vector3 position, GameObject parent, int layer)
        {
            return CreateGameObject(name, position, Vector3.one, Quaternion.identity, parent, layer);
        }

        public static GameObject CreateGameObject(string name, Vector3 position, GameObject parent)
        {
            return CreateGameObject(name, position, Vector3.one, Quaternion.identity, parent);
        }

        public static void AddCapsuleCollider(GameObject o, Vector3 center, float radius, float height, EventDispatcher ehandler)
        {
            CapsuleCollider cc = o.AddComponent<CapsuleCollider>();
            cc.center = center;
            cc.radius = radius;
            cc.height = height;

            // Each call adds a new EventHandler next to the collider, so calling twice on one
            // object leaves two colliders and two handlers.
            EventHandler eh = o.AddComponent<EventHandler>();
            eh.EventDispatcher = ehandler;
        }

        public static void AddBoxCollider(GameObject o,  Vector3 center, Vector3 size, EventDispatcher ehandler)
        {

            BoxCollider bc = o.AddComponent<BoxCollider>();
            bc.center = center;
            bc.size = size;

            EventHandler eh = o.AddComponent<EventHandler>();
            eh.EventDispatcher = ehandler;
        }

        public static void AddBoxCollider(GameObject o,  Vector3 center, Vector3 size, bool isBox, EventDispatcher ehandler)
        {
            BoxCollider bc = o.AddComponent<BoxCollider>();
            bc.center = center;
            bc.size = size;
            bc.enabled = isBox;

            EventHandler eh = o.AddComponent<EventHandler>();
            eh.EventDispatcher = ehandler;
        }


        public static void DestroyAllChildren(Transform target)
        {
               
            // Children are copied to a list first so that DestroyImmediate, which detaches each
            // child at once, does not change the hierarchy while it is being enumerated.
            List<Transform> childs = new List<Transform>();
            foreach (Transform tran in target)
            {
                  childs.Add(tran);
            }

            foreach(Transform c in childs)
            {
                GameObject.DestroyImmediate(c.gameObject);
            }
            childs.Clear();
        }

        public static void RemoveAllChildren(GameObject obj)
        {
            foreach (Transform child in obj.transform)
            {
                // Destroy is deferred to the end of the frame, so enumerating the transform
                // directly works here, but the children remain present until then.
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
