using System.Linq;
using System;
using System.IO;

namespace BottomBar.Droid.Renderers
{
    static class ResourceManagerEx
    {
        /// <summary>
        /// Gets the identifier from the resource file that matches the specified propertyName
        /// </summary>
        /// <returns>The identifier.</returns>
        /// <param name="title">file name list @drawable</param>
        /// <param name="type">Type.</param>
        internal static int IdFromTitle(string title, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(title);
            return GetId(type, name);
        }

        /// <summary>
        /// Only public fields are searched. The value must be an int, or the cast throws.
        /// </summary>
        private static int GetId(Type type, string propertyName)
        {
            var field = type.GetFields().Select(p => p).
              Where(p => p.Name == propertyName).FirstOrDefault();

            if (field != null)
                return (int)field.GetValue(type);

            return 0;
        }

    }
}
