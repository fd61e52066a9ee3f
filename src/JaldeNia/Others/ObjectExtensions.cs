using System.Linq;
using System.Reflection;

namespace JaldeNia.Others
{
    internal static class ObjectExtensions
    {
        /// <summary>
        /// "TypeName { Prop1 = value1, Prop2 = value2 }" from the object's public readable
        /// instance properties, for debug output; "null" for null.
        /// </summary>
        public static string ToMemberwiseString(this object obj)
        {
            if (obj == null)
            {
                return "null";
            }
            var members = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + " = " + (p.GetValue(obj, null) ?? "null"));
            return obj.GetType().Name + " { " + string.Join(", ", members) + " }";
        }
    }
}
