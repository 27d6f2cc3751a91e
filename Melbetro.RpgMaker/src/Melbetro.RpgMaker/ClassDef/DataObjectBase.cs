namespace Melbetro.RpgMaker
{
    /// <summary>
    /// A Ruby object that has an identity (Marshal's object table): its class name and its
    /// properties (instance variables, array elements or hash entries).
    /// </summary>
    public abstract class DataObjectBase : Data
    {
        public readonly LookupList<Data> Properties = new LookupList<Data>();

        /// <summary>The bound object RubyObjectBindingMap made for this one.</summary>
        public object __tag;

        /// <summary>
        /// ClassName is fixed at construction and has no public setter.
        /// </summary>
        protected DataObjectBase(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }
    }
}
