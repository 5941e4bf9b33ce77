using System;
using System.Collections.Generic;
using System.Resources;

namespace DRAVEVIO.Robotics.Paint
{
    public delegate void Handler<T>(T value);

    public delegate void Handler<T1, T2>(T1 value1, T2 value2);
}

namespace DRAVEVIO.Robotics.Paint.Logging
{
    /// <summary>
    /// The pendant's log, written to standard error.
    /// </summary>
    public static class Log
    {
        public static void Exception(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}

namespace DRAVEVIO.Robotics.Paint.Resources
{
    /// <summary>
    /// Hands out the string table of a namespace: the resources embedded in this program under
    /// the namespace's name. Each table is read once.
    /// </summary>
    public class ResourceManager
    {
        #region Private Fields
        private static readonly ResourceManager s_Instance = new ResourceManager();
        private readonly Dictionary<string, StringTable> m_Tables = new Dictionary<string, StringTable>();
        #endregion

        public static ResourceManager Instance
        {
            get { return s_Instance; }
        }

        /// <summary>
        /// The string table of the namespace of type.
        /// </summary>
        public StringTable LoadResources(Type type)
        {
            lock (m_Tables)
            {
                StringTable table;
                if (!m_Tables.TryGetValue(type.Namespace, out table))
                {
                    table = new StringTable(new ResourceSet(
                        typeof(ResourceManager).Assembly.GetManifestResourceStream(type.Namespace + ".resources")));
                    m_Tables.Add(type.Namespace, table);
                }
                return table;
            }
        }
    }

    /// <summary>
    /// The string table of one namespace.
    /// </summary>
    public class StringTable
    {
        private readonly ResourceSet m_Set;

        internal StringTable(ResourceSet set)
        {
            m_Set = set;
        }

        public string GetString(string id)
        {
            return m_Set.GetString(id);
        }

        /// <summary>
        /// The text of an enum value, looked up by its name; a value that has no text of its own,
        /// such as a combination of flags, gives its name.
        /// </summary>
        public string GetString(object value)
        {
            return GetString(value.ToString()) ?? value.ToString();
        }
    }
}
