/*
 * Carries a table name for a class; it can be applied only to classes and is not inherited by
 * subclasses.
 */
namespace time.track.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
    public class TableNameAttribute : System.Attribute
    {
        public string Name { get; }

        public TableNameAttribute(string name)
        {
            Name = name;
        }
    }
}
