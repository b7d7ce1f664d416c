using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace MainModule.Common
{
    public static class CloneClass
    {
        /// <summary>
        /// A shallow copy: a new object with the same field values; lists and other objects it
        /// holds are shared with the original.
        /// </summary>
        public static T CloneObject<T>(T obj) where T : class
        {
            if (obj == null)
                return null;
            MethodInfo memberwiseClone = obj.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return (T)memberwiseClone.Invoke(obj, null);
        }

        /// <summary>
        /// A full copy through binary serialization, lists and all; T must be [Serializable].
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
