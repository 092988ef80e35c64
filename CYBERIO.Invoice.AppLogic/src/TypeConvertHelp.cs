/*
 * Reflection-based mapping that copies same-named public properties from any object into a new T,
 * with list and background-task variants built on the single-object TypeConvert.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYBERIO.Invoice
{
    public static class TypeConvertHelp
    {
        /// <summary>
        /// 物件轉型異步
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static Task<T> TypeConvertAsync<T>(this object source) where T : new()
        {
            // Runs the sync conversion through Task.Factory.StartNew; its exceptions surface when
            // the task is awaited.
            return Task.Factory.StartNew(() => TypeConvert<T>(source));
        }

        /// <summary>
        /// 物件轉型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T TypeConvert<T>(this object source) where T : new()
        {
            //用到反射的部分
            var result = new T();
            if (source == null) 
                return result;
            // An object that is already a T is returned as the same instance, not copied.
            if (source is T)
                return (T)source;

            var targetAttr = typeof(T).GetProperties();
            var sourceType = source.GetType();

            // Each writable target property takes the value of the source property with the same
            // name, with no type conversion, so SetValue throws if the types differ; e.g.
            // converting a source with Name and Age into a target with Name and Id copies Name and
            // leaves Id at its default.
            foreach (var sa in targetAttr)
            {
                var sp = sourceType.GetProperty(sa.Name);
                if (sp == null || !sa.CanWrite)
                    continue;

                var val = sp.GetValue(source, null);
                sa.SetValue(result, val, null);
            }

            return result;
        }

        /// <summary>
        /// 物件列表轉型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<T> TypeConvert<T>(this IEnumerable<object> source) where T : new()
        {
            var result = new List<T>();

            // A null list gives an empty list, and null items become fresh T instances.
            if (source == null) 
                return result;

            foreach (var item in source)
            {
                var convertItem = item.TypeConvert<T>();
                result.Add(convertItem);
            }

            return result;
        }


        /// <summary>
        /// 物件列表轉型異步
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static Task<List<T>> TypeConvertAsync<T>(this IEnumerable<object> source) where T : new()
        {
            // Repeats the list loop inside a task rather than calling the sync overload.
            return Task.Factory.StartNew(() =>
            {
                var result = new List<T>();

                if (source == null) 
                    return result;

                foreach (var item in source)
                {
                    var convertItem = item.TypeConvert<T>();
                    result.Add(convertItem);
                }

                return result;
            });
        }

    }
}
