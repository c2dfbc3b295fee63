using System;

namespace RalroRo.Tools.MySQL
{
    /// <summary>
    /// Describes the server table column of a field; read by the schema tool, not at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MySQLFieldAttribute : Attribute
    {
        public bool PrimaryKey { get; set; }

        public bool NotNull { get; set; }

        public bool Index { get; set; }

        public bool AutoIncrement { get; set; }

        public bool Ignore { get; set; }

        public bool Skip { get; set; }

        public string Length { get; set; }

        public string DefaultValue { get; set; }
    }
}
