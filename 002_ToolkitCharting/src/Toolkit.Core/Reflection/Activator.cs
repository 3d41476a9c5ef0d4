namespace Toolkit.Core.Reflection
{
    using System;
    using System.Linq;

    public static class Activator
    {
        /// <summary>
        /// Creates an instance of the class of that full name, searched in the loaded assemblies.
        /// </summary>
        public static T CreateInstance<T>(string className)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(className))
                .FirstOrDefault(t => t != null);

            if (type == null)
            {
                throw new TypeLoadException(string.Format("class '{0}' not found", className));
            }

            return (T)System.Activator.CreateInstance(type);
        }
    }
}
