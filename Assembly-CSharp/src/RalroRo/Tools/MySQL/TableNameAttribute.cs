using System;

namespace RalroRo.Tools.MySQL
{
    /// <summary>
    /// Names the server table a class maps to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string table)
        {
            Table = table;
        }

        public string Table { get; private set; }
    }
}
