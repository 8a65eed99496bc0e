/*
 * Groups Unity objects under one key name and looks one up by name and type.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
namespace Framework
{
    public class ResourceMap
    {
        public string name;

        public List<UnityEngine.Object> objects;

        public ResourceMap(string key, IList<UnityEngine.Object> raw = null)
        {
            name = key;

            if (raw != null)
            {
                // ToList builds a new list, so later changes to raw do not reach this map.
                objects = raw.ToList();
            }
            else
            {
                objects = new List<UnityEngine.Object>();
            }
        }

        public T Find<T>(string name) where T : UnityEngine.Object
        {
            // Gives the first object with a matching name that is also a T, or null when none
            // matches.
            return (T)objects.Find((c) =>
            {
                return c.name == name && ((c as T) != null);
            });
        }
    }
}
