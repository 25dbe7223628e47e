// Stand-in for Prime31: Prime31.Utils, debugging helpers; logObject prints an object, a list item by
// item.
using System.Collections;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj == null)
            {
                Debug.Log("null");
                return;
            }
            IEnumerable items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Debug.Log(obj.ToString());
                return;
            }
            int count = 0;
            foreach (object item in items)
            {
                Debug.Log(item == null ? "null" : item.ToString());
                count++;
            }
            Debug.Log(obj.GetType().Name + " with " + count + " item(s)");
        }
    }
}
