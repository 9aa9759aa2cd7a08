/*
 * Keeps one shared name-to-object store of loaded resources, reached through the lazily created
 * Instance. Callers add and look up entries by name. The removal methods release Unity resources
 * by their runtime type before dropping them: objects are destroyed, and WWW entries have their
 * asset bundle unloaded and are disposed. The full clear keeps two named atlases.
 */
using System;
using System.Collections.Generic;

namespace Assets.valdaren.Spartacus.Model.vo
{
    internal class ResourceCache
    {
        /// <summary>
        /// Values are untyped, so every release path checks the runtime type first.
        /// </summary>
        private Dictionary<string, object> cache = new Dictionary<string, object>();
        private static ResourceCache instance;
        public ResourceCache()
        {
        }

        public static ResourceCache Instance
        {
            // Created on first access; the public constructor still allows separate, unshared
            // caches.
            get
            {
                if (instance == null)
                {
                    instance = new ResourceCache();
                }
                return instance;
            }
        }

        public void AddResource(string name, object resource)
        {
            // Reusing a name overwrites the old value without the release steps that
            // RemoveResource performs.
            cache[name] = resource;
        }

        /// <summary>
        /// Returns null for an unknown name, so a stored null looks the same as a missing entry.
        /// </summary>
        public object GetResource(string name)
        {
            if (cache.ContainsKey(name))
            {
                return cache[name];
            }
            else
            {
                return null;
            }
        }

        public bool HasResource(string name)
        {
            return cache.ContainsKey(name);
        }

        public void RemoveResource(string resName)
        {
            // Unknown names are ignored, and then no unload or collection runs.
            if (cache.ContainsKey(resName))
            {
                if (cache[resName] is UIAtlas)
                {
                    UnityEngine.Object pObj = cache[resName] as UnityEngine.Object;
                    UnityEngine.Object.DestroyImmediate(pObj, true);

                }
                else if (cache[resName] is UnityEngine.WWW)
                {
                    UnityEngine.WWW www = cache[resName] as UnityEngine.WWW;
                    www.assetBundle.Unload(true);
                    www.Dispose();
                }
                // Entries of any other type are only dropped from the dictionary.
                cache.Remove(resName);
                // Each single removal also unloads unused assets and forces a collection, so
                // removing many entries this way repeats that work.
                UnityEngine.Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }

        public void clearWWWResource()
        {
            // The keys are copied because removing while enumerating Keys would throw.
            List<string> keyList = new List<string>(cache.Keys);
            foreach (string key in keyList)
            {
                if (cache[key] is UnityEngine.WWW)
                {
                    UnityEngine.WWW www = cache[key] as UnityEngine.WWW;
                    www.assetBundle.Unload(true);
                    www.Dispose();
                    cache.Remove(key);
                }

            }
            keyList.Clear();
            keyList = null;
        }

        public void clear()
        {
            List<string> keyList = new List<string>(cache.Keys);
            foreach (string key in keyList)
            {
                // These two entries survive a clear.
                if (key == "loadAtlas" || key == "logoAtlas")
                    continue;
                
                // Any UnityEngine.Object is destroyed here first; the WWW branch handles entries
                // that are not UnityEngine.Object.
                if (cache[key] is UnityEngine.Object)
                {
                    var item0 = cache[key] as UnityEngine.Object;
                    UnityEngine.Object.DestroyImmediate(item0,true);
                    cache.Remove(key);
                }
                else if (cache[key] is UnityEngine.WWW)
                {    
                    var item1 = cache[key] as UnityEngine.WWW;
                    item1.assetBundle.Unload(true);
                    item1.Dispose();
                    cache.Remove(key);
                }
                else
                {
                    // Entries of other types are only logged and stay in the cache.
                    UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>RemoveResource is unknown = " + key);
                }
            }
            keyList.Clear();
            keyList = null;
            UnityEngine.Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
}
