/*
 * Ties a DLL name to an interface and looks that name up by generic type. Find<T> reads the
 * attribute through reflection the first time a type is asked for, then stores the result in a
 * static dictionary so later calls for the same type skip reflection.
 */
using System;
using System.Collections.Generic;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 表示一个特性，用于描述某一接口或类所实现的服务类所在的DLL名称
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class DllNameAttribute : Attribute
    {
        /// <summary>
        /// 初始化<seealso cref="DllNameAttribute"/>类的新实例
        /// </summary>
        /// <param name="dllName">特性所指向的dll名称</param>
        public DllNameAttribute(string dllName)
        {
            // Both null and empty names are rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(dllName))
            {
                throw new ArgumentNullException("dllName");
            }
            DllName = dllName;
        }

        /// <summary>
        /// 获取特性所指向的dll名称
        /// </summary>
        public string DllName { get; private set; }

        /// <summary>
        /// 静态方法，返回泛型参数所对应的类型T上面的<seealso cref="DllNameAttribute"/>特性对象
        /// </summary>
        /// <typeparam name="T">类型泛型参数</typeparam>
        /// <returns>返回泛型参数所对应的类型T上面的<seealso cref="DllNameAttribute"/>特性对象。
        /// 如果没找到则返回null
        /// </returns>
        public static DllNameAttribute Find<T>()
        {
            Type type = typeof(T);
            // A stored null also counts as cached, so a type without the attribute is reflected on
            // only once.
            if (!dllNameCache.ContainsKey(type))
            {
                // Passing false reads only attributes declared on T itself, not on its base types.
                object[] attrs = type.GetCustomAttributes(typeof(DllNameAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    // AllowMultiple is false, so at most one attribute is present and the first
                    // entry is enough.
                    dllNameCache[type] = (DllNameAttribute)attrs[0];
                }
                else
                {
                    dllNameCache[type] = null;
                }
            }
            // Callers receive null when T has no DllNameAttribute.
            return dllNameCache[type];
        }

        /// <summary>
        /// 静态字段。存储类型和实现该类的DLL名称的对应关系，这样做的目的是为了避免在实现该类过多时遍历搜索消耗大量时间
        /// </summary>
        private static Dictionary<Type, DllNameAttribute> dllNameCache = new Dictionary<Type, DllNameAttribute>();
    }
}
