/*
 * Extension helpers that let any non-generic sequence be read like an indexed list by enumerating
 * it, and that look up a public property on an object by name through reflection. Lookups return
 * null or false rather than throwing when the source, index or property is missing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;

namespace VELTALIX.Framework.Controls
{
    public static class CommonExtension
    {
        #region IEnumerable<T>扩展方法

        /// <summary>
        /// 仿List<T>的GetItem方法，获取data第index项的值
        /// </summary>
        /// <param name="data">数据源</param>
        /// <param name="index">位置</param>
        /// <returns>指定位置的值</returns>
        public static object GetItem(this IEnumerable data, int index)
        {
            // Enumerates the whole sequence once to count it, then walks it again up to index. A
            // null source or an index at or past the end yields null, and a negative index passes
            // the check but never matches, so it also gives null.
            if (data != null && data.Count() > index)
            {
                int i = 0;
                foreach (object item in data)
                {
                    if (i == index)
                        return item;

                    i++;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts by full enumeration, and a null source counts as 0. GetItem relies on this for
        /// its bounds check.
        /// </summary>
        public static int Count(this IEnumerable data)
        {
            int i = 0;
            if (data != null)
            {
                foreach (object item in data)
                {
                    i++;
                }
            }

            return i;
        }
        #endregion

        #region object扩展方法

        /// <summary>
        /// True only when obj is non-null and its runtime type has a public property with exactly
        /// this name.
        /// </summary>
        public static Boolean Contains(this object obj, string propertyName)
        {
            if (obj == null)
                return false;

            Type t = obj.GetType();

            if (t == null)
                return false;

            PropertyInfo pi = t.GetProperty(propertyName);

            if (pi == null)
                return false;

            return true;
        }

        /// <summary>
        /// 获取属性名称
        /// </summary>
        /// <param name="obj">实例</param>
        /// <param name="propertyName">属性名称</param>
        /// <returns>属性的值</returns>
        public static Object GetPropertyValue(this object obj, string propertyName)
        {
            // Null comes back for a null object, a missing property, or a property whose value is
            // null, so callers cannot tell these cases apart.
            if (obj != null && obj.Contains(propertyName))
            {
                Type t = obj.GetType();

                if (t == null)
                    return null;

                PropertyInfo pi = t.GetProperty(propertyName);

                if (pi == null)
                    return null;

                return pi.GetValue(obj, null);
            }

            return null;
            
        }
        #endregion
    }
}
